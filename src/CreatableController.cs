/*
 * Sets up the arena scene's controller: the constructor binds the view, becomes the static
 * instance and rewrites the selected character's in-dungeon state for the arena.
 */
using UnityEngine;

public class CreatableController : InGameController 
{
    private CreatableView _view;

    public CreatableController(View controlledView, byte subOperationCode = (byte)1)
        : base(controlledView, subOperationCode)
    {
        _view = (CreatableView)controlledView;

        _location = PlayerLocation.Arena;

        ResetInstanceController();
        _instance = this;

        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.Arena;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        // Difficulty comes from the character's Tradition value.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = Config.instance.SelectedPlayCharacter.Tradition;
        Config.instance.SelectedPlayCharacter.AutoQuest = false;
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;

        _view.FollowBackCamera(false);
    }

    private static CreatableController _instance;
    /// <summary>
    /// Declared with new, so it hides the base Inst and is reached only through this type.
    /// </summary>
    public static new CreatableController Inst
    {
        get { return _instance; }
        set { _instance = value; }
    }
}
