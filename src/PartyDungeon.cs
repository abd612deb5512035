/*
 * The party dungeon's view. It creates its PartyDungeonController in Awake and otherwise runs the
 * InGame start-up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PartyDungeon : InGame
{
    private PartyDungeonController _controller;

    public override IViewController Controller
    {
        get
        {
            return _controller;
        }

        protected set
        {
            // The as-cast stores null for any controller that is not a PartyDungeonController.
            _controller = value as PartyDungeonController;
        }
    }

    public PartyDungeon()
    {

    }

    public override void Awake()
    {
        Controller = new PartyDungeonController(this);
    }

    protected override void Start()
    {
        base.Start();
    }
}
