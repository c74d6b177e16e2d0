/*
 * Bundles the game core's action objects into one read-only container, so callers reach pause,
 * movement, pickup, mode-switch, countdown, second-chance and revive actions from a single object.
 */
using Garvotor.Seagulls.Game.Core.Actions;
using Garvotor.Seagulls.Game.Core.Actions.Environment;
using Garvotor.Seagulls.Game.Core.Actions.Modes;
using Garvotor.Seagulls.Game.Core.Actions.Movement;

namespace Garvotor.Seagulls.Game.Core
{
    public class DomainActions
    {
        /// <summary>
        /// Each argument is stored once in its matching get-only property, so the set is fixed for
        /// this object's lifetime; nothing here checks for null.
        /// </summary>
        public DomainActions(PauseAction pauseAction, UnpauseAction unpauseAction,
                             JumpAction jumpAction,
                             RollAction rollAction, GroundAction groundAction,
                             UngroundAction ungroundAction,
                             MoveSidewaysAction moveSidewaysAction,
                             MoveToLaneAction moveToLeftLaneAction,
                             MoveToLaneAction moveToRightLaneAction,
                             CoinPickUpAction coinPickUpAction,
                             StartGameCoreAction startGameAction,
                             BumpIntoObstacleAction bumpIntoObstacleAction,
                             SwitchToBonzoModeAction switchToBonzoMode,
                             SwitchToWillyModeAction switchToWillyMode, PowerUpAction powerUpAction,
                             CountDownAction countDownAction, AcceptSecondChanceAction acceptSecondChanceAction,
                             RejectSecondChanceAction rejectSecondChanceAction,
                             ReviveAction reviveAction)
        {
            Pause = pauseAction;
            Unpause = unpauseAction;
            Jump = jumpAction;
            Roll = rollAction;
            Ground = groundAction;
            Unground = ungroundAction;
            MoveSideways = moveSidewaysAction;
            // Left and right lane actions share one type, so only the parameter position tells
            // them apart; swapped arguments at the call site would swap the lanes without a
            // compile error.
            MoveToLeftLane = moveToLeftLaneAction;
            MoveToRightLane = moveToRightLaneAction;
            CoinPickUp = coinPickUpAction;
            StartGame = startGameAction;
            BumpIntoObstacle = bumpIntoObstacleAction;
            SwitchToBonzoMode = switchToBonzoMode;
            SwitchToWillyMode = switchToWillyMode;
            PowerUpAction = powerUpAction;
            CountDownAction = countDownAction;
            AcceptSecondChance = acceptSecondChanceAction;
            RejectSecondChance = rejectSecondChanceAction;
            Revive = reviveAction;
        }

        /// <summary>
        /// The properties only expose the stored instances and add no behaviour; each action's
        /// effect lives in its own class.
        /// </summary>
        public PauseAction Pause { get; }
        public UnpauseAction Unpause { get; }
        public JumpAction Jump { get; }
        public RollAction Roll { get; }
        public GroundAction Ground { get; }
        public UngroundAction Unground { get; }
        public MoveSidewaysAction MoveSideways { get; }
        public MoveToLaneAction MoveToLeftLane { get; }
        public MoveToLaneAction MoveToRightLane { get; }
        public CoinPickUpAction CoinPickUp { get; }
        public StartGameCoreAction StartGame { get; }
        public BumpIntoObstacleAction BumpIntoObstacle { get; }
        /// <summary>
        /// The mode switches use separate types for Bonzo and Willy, so they can't be mixed up the
        /// way the lane actions can.
        /// </summary>
        public SwitchToBonzoModeAction SwitchToBonzoMode { get; }
        public SwitchToWillyModeAction SwitchToWillyMode { get; }
        public PowerUpAction PowerUpAction { get; }
        public CountDownAction CountDownAction { get; }
        public AcceptSecondChanceAction AcceptSecondChance { get; }
        public RejectSecondChanceAction RejectSecondChance { get; }
        public ReviveAction Revive { get; }
    }
}
