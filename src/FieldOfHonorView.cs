/*
 * Unity view for the match scene. Awake builds the FieldOfHonorController. Start registers the UI
 * handlers, switches the HUD to the dungeon layout, and waits until the active scene is named
 * FieldOfHonor before asking the controller to create the heroes. FieldOfHonorStart is launched by
 * the controller; it waits 4 seconds and then calls GameStart.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 토벌전 <see cref="PlayerLocation.FieldOfHonor"/>.
/// </summary>
public class FieldOfHonorView : InGame
{
    private FieldOfHonorController _controller;
    

    public override IViewController Controller
    {
        get { return _controller; }
        protected set { _controller = value as FieldOfHonorController; }
    }

    public override void Awake()
    {
        Controller = new FieldOfHonorController( this );
    }

    protected override void Start()
    {
        base.Start();

        _gameUI.RegisterHandlers( _controller );

        _gameUI.ShowRightBottomBattleMenu( true );
        _gameUI.ShowQuestInfo( false );
        _gameUI.ShowAutoPlayerButton( true );
        _gameUI.ShowRightTopMenu( false );
        _gameUI.ShowLeftTopMenu( false );
        _gameUI.OpenDungeonPanel( PlayerLocation.FieldOfHonor );

        StartCoroutine( "CreateFieldOfHonorHero" );
    }

    IEnumerator CreateFieldOfHonorHero()
    {
        Debug.Log( "Name :: " + SceneManager.GetActiveScene().name );
        // WaitUntil checks the condition once per frame, so hero creation only runs after the
        // FieldOfHonor scene is active.
        yield return new WaitUntil( () => ( SceneManager.GetActiveScene().name == "FieldOfHonor" ) );
        _controller.CreateFieldOfHonorHero();
    }

    public IEnumerator FieldOfHonorStart()
    {
        yield return new WaitForSeconds( 4.0f );

        _controller.GameStart();
    }

    public override void PlayStartBGM()
    {
        PlayBGM( "BGM_A_BossBattle", true );
    }
}
