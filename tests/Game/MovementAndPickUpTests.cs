/*
 * Drives lane movement, power-up timing and coin pickups by pushing frame times and game modes
 * through UniRx subjects, so time moves only when a test calls OnNext. Collaborators are Fake.Of
 * objects built from member names and lambdas that read locals the test changes between steps, and
 * each pickup leaves its set on the first take.
 */
using System.Collections.Generic;
using Garvotor.Seagulls.Game.Core.Actions;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Movement;
using Garvotor.Seagulls.Game.Core.Domain.Pieces.Coins;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;
using UniRx;
using Xunit;

namespace Garvotor.Tests.Game
{
    public class MovementAndPickUpTests
    {
        [Fact]
        public void LaneMovesStopAtTheEdgesAndAtObstaclesBeside()
        {
            var timeline = new Subject<float>();
            var blockedRight = false;
            // The asserts only ever see -2, 0 and 2, so these arguments give three lanes 2 apart;
            // a 0.6 step finishes a move and 0.25 does not.
            var lanes = new LaneMovement(timeline, new Subject<MovementState>(),
                Fake.Of<Surroundings>(("CheckRight", _ => blockedRight)), 0.5f, 3, 2f);
            var position = 0f;
            lanes.Movement.Subscribe(p => position = p);

            // Two left moves before any time passes still stop at the left edge, -2.
            lanes.MoveLeft();
            lanes.MoveLeft();
            timeline.OnNext(0.6f);
            Assert.Equal(-2f, position);
            lanes.MoveLeft();
            timeline.OnNext(0.6f);
            Assert.Equal(-2f, position);
            blockedRight = true;
            // CheckRight now reports an obstacle, so this move is refused.
            lanes.MoveRight();
            timeline.OnNext(0.6f);
            Assert.Equal(-2f, position);
            blockedRight = false;
            for (var i = 0; i < 3; i++)
            {
                lanes.MoveRight();
                timeline.OnNext(0.6f);
            }
            Assert.Equal(2f, position);

            // Reset mid-move returns to the middle lane and drops the rest of the move, and moving
            // afterwards still works.
            lanes.MoveLeft();
            timeline.OnNext(0.25f);
            lanes.Reset();
            timeline.OnNext(0.6f);
            Assert.Equal(0f, position);
            lanes.MoveRight();
            timeline.OnNext(0.6f);
            Assert.Equal(2f, position);
        }

        [Fact]
        public void PowerUpsPauseOutsideWillyModeAndASecondPickupRestartsThem()
        {
            var timeline = new Subject<float>();
            var modes = new Subject<GameMode>();
            var sfx = new Subject<SfxEvents>();
            var sounds = new List<SfxEvents>();
            sfx.Subscribe(sounds.Add);
            var powerUps = new PowerUps(timeline, modes);
            powerUps.BeginPowerup.Subscribe(p => p.Timer.Subscribe(_ => { }));
            var pickups = new HashSet<int> { 7, 8 };
            // A second take of an id finds no pickup, because RemoveWithEffect has dropped it from
            // the set.
            var action = new PowerUpAction(powerUps, Fake.Of<PowerUpPickUps>(
                    ("Get", a => pickups.Contains((int)a[0]) ? new PowerUpPickUp((int)a[0]) : null),
                    ("RemoveWithEffect", a => pickups.Remove((int)a[0]))),
                1f, 2f, 3f, 4f, sfx);

            action.Do(PowerUpType.Boots, 7);
            action.Do(PowerUpType.Boots, 7);
            timeline.OnNext(1.5f);
            modes.OnNext(GameMode.BonzoMode);
            Assert.False(powerUps.IsActive(PowerUpType.Boots));
            // Five paused seconds would outlast the boost, yet it is back on in WillyMode, so
            // paused time is not counted.
            timeline.OnNext(5f);
            modes.OnNext(GameMode.WillyMode);
            Assert.True(powerUps.IsActive(PowerUpType.Boots));
            // Without a restart 1.5 + 1.5 = 3 seconds would have run, yet Boots stays on and then
            // ends 0.6 later, so its length here lies between 1.5 and 2.1.
            action.Do(PowerUpType.Boots, 8);
            timeline.OnNext(1.5f);
            Assert.True(powerUps.IsActive(PowerUpType.Boots));
            timeline.OnNext(0.6f);

            Assert.False(powerUps.IsActive(PowerUpType.Boots));
            Assert.Equal(new[] { SfxEvents.PowerUpPickup, SfxEvents.PowerUpPickup }, sounds);
        }

        [Fact]
        public void ACoinCountsOnceAndDoubleUnderDoubleCoins()
        {
            var coinsLeft = new HashSet<int> { 1, 2 };
            var coins = Fake.Of<CoinPickUps>(
                ("Get", a => coinsLeft.Contains((int)a[0]) ? new CoinPickUp((int)a[0], new Coordinate3D()) : null),
                ("RemoveWithEffect", a => coinsLeft.Remove((int)a[0])));
            var pickedUp = new Subject<int>();
            var sfx = new Subject<SfxEvents>();
            var total = 0;
            var sounds = 0;
            Coins.AccumulateCoins(pickedUp).Subscribe(t => total = t);
            sfx.Subscribe(_ => sounds++);
            var powerUps = new PowerUps(new Subject<float>(), new Subject<GameMode>());
            var action = new CoinPickUpAction(coins, pickedUp, powerUps, sfx);

            action.Do(1);
            action.Do(1);
            Assert.Equal(1, total);
            // The timeline never ticks, so DoubleCoins stays on and coin 2 adds 2, for a total of
            // 3 with one sound per real pickup.
            powerUps.Add(PowerUpType.DoubleCoins, 10f);
            action.Do(2);

            Assert.Equal((3, 2), (total, sounds));
        }
    }
}
