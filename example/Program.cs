using System;
using System.Linq;
using Garvotor.Example;

// The host example: loads StartGame and reads one command a line from standard input until quit or its end.
Host.Start(args.Contains("--dev"), args.Contains("--phone"));
string line;
while ((line = Console.ReadLine()) != null && Host.Execute(line, Console.Out))
{
}
Host.Quit();
