using Garvotor.Seagulls.Game.Core.Actions;
using Garvotor.Seagulls.Game.Core.Actions.Environment;
using Garvotor.Seagulls.Game.Core.Actions.Modes;
using Garvotor.Seagulls.Game.Core.Actions.Movement;

namespace Garvotor.Seagulls.Game.Core
{
    /// <summary>
    /// Bundles the game's actions so they can be handed around as one object.
    /// </summary>
    public class DomainActions
    {
        public DomainActions(PauseAction createPauseAction, UnpauseAction createUnpauseAction,
                             JumpAction createJumpAction,
                             RollAction createRollAction, GroundAction createGroundAction,
                             UngroundAction createUngroundAction,
                             MoveSidewaysAction createMoveSidewaysAction,
                             MoveToLaneAction createMoveToLeftLaneAction,
                             MoveToLaneAction createMoveToRightLaneAction,
                             CoinPickUpAction createCoinPickUpAction,
                             StartGameCoreAction createStartGameAction,
                             BumpIntoObstacleAction createBumpIntoObstacleAction,
                             SwitchToBonzoModeAction switchToBonzoMode,
                             SwitchToWillyModeAction switchToWillyMode, PowerUpAction powerUpAction,
                             CountDownAction countDownAction, AcceptSecondChanceAction acceptSecondChanceAction,
                             RejectSecondChanceAction rejectSecondChanceAction,
                             ReviveAction reviveAction)
        {
            Pause = createPauseAction;
            Unpause = createUnpauseAction;
            Jump = createJumpAction;
            Roll = createRollAction;
            Ground = createGroundAction;
            Unground = createUngroundAction;
            MoveSideways = createMoveSidewaysAction;
            MoveToLeftLane = createMoveToLeftLaneAction;
            MoveToRightLane = createMoveToRightLaneAction;
            CoinPickUp = createCoinPickUpAction;
            StartGame = createStartGameAction;
            BumpIntoObstacle = createBumpIntoObstacleAction;
            SwitchToBonzoMode = switchToBonzoMode;
            SwitchToWillyMode = switchToWillyMode;
            PowerUpAction = powerUpAction;
            CountDownAction = countDownAction;
            AcceptSecondChance = acceptSecondChanceAction;
            RejectSecondChance = rejectSecondChanceAction;
            Revive = reviveAction;
        }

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
        public SwitchToBonzoModeAction SwitchToBonzoMode { get; }
        public SwitchToWillyModeAction SwitchToWillyMode { get; }
        public PowerUpAction PowerUpAction { get; }
        public CountDownAction CountDownAction { get; }
        public AcceptSecondChanceAction AcceptSecondChance { get; }
        public RejectSecondChanceAction RejectSecondChance { get; }
        public ReviveAction Revive { get; }
    }
}
