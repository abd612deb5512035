/*
 * The view for a Region scene. Awake creates the RegionController and starts preloading the
 * monster prefabs for the continent named by the loaded Region scene. Start connects the GameUI to
 * the controller and preloads the region music. PlayStartBGM keeps region music playing by
 * registering itself again as the end-of-track callback.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Region : InGame
{
    #region Field

    private RegionController _controller;
	/// <summary>
	/// This is static, so the last track index carries over between Region instances.
	/// </summary>
	private static int _bgmIdx = 0;
	private const int _regionBGMCount = 3;

    #endregion

    #region Constructor
    #endregion

    #region Protected Property

    public override IViewController Controller
    {
        get { return _controller; }
        protected set { _controller = value as RegionController; }
    }

    #endregion


    #region Public Override Method

    public override void Awake()
    {
        Controller = new RegionController(this);

        // 씬이 변경 될때 프리팹을 한번씩 몬스터들을 다 생성시켜줌.(프레임 드랍 방지)
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            Scene scene = SceneManager.GetSceneAt(i);

            if (scene.name.Contains("Region"))
            {
                // The continent id is the second underscore-separated part of the scene name, so
                // Region_3 gives 3. Only the first matching scene is used.
                int iContinentId = int.Parse(scene.name.Split('_')[1]);
                PreinstantiateMonsterAll(iContinentId);
                break;
            }
        }
    }

    #endregion

    #region Protected Method

    protected override void Start()
    {
        base.Start();

        _gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        _gameUI.RegisterHandlers(_controller);

        _gameUI.ShowRightBottomBattleMenu(true);
        _gameUI.InitializeCharacterInfo();
		_gameUI.ShowLeftTopMenu(true);
		_gameUI.ShowRightTopMenu (true);
        _gameUI.ShowQuestInfo(true);
        _gameUI.SetQuest1();

		for (int i = 0; i < _regionBGMCount; i++) {
			SoundController.Instance.PreloadBgm( "BGM_S_Region_" + i.ToString("00") );
		}
    }

    #endregion

    #region Private Method

    public void PreinstantiateMonsterAll(int nContinentId)
    {
        Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);

        StartCoroutine(StartInstantiateMonsterAll(
            continent.ContinentMonsterList.FindAll(a => a.Type == (byte)ContinentMonsterType.Monster)
			 ));
    }

	private IEnumerator StartInstantiateMonsterAll(List<ContinentMonster> list )
    {

        for (int i = 0; i < list.Count; i++)
        {
            // Prefabs already in MonsterResManager are skipped, so each character id is loaded
            // once.
            if (!_controller.MonsterResManager.ContainsKey(list[i].MonsterCharacterId))
            {
				// The format pads the id with zeros, so 12 becomes mon_0012.
				AssetBundleRequest req = Config.instance.GetAssetBundleFromDic( "monster" ).LoadAssetAsync( "mon_"+ list[i].MonsterCharacterId.ToString("000#"), typeof(GameObject) );

				yield return req;
				GameObject gmObj = (GameObject) req.asset;
				EditorShaderFixer.FixEditorShader(gmObj);
                // The key is checked again after the asynchronous wait, so Add is not called for
                // an id that is already present.
                if (gmObj != null && !_controller.MonsterResManager.ContainsKey(list[i].MonsterCharacterId))
                    _controller.MonsterResManager.Add(list[i].MonsterCharacterId, gmObj);
            }
        }
    }

    public override void PlayStartBGM() {

		// A paused copy of the current track is resumed instead of starting a new one.
		if (SoundController.Instance.ContainsPausedBgm( "BGM_S_Region_" + _bgmIdx.ToString("00") )) {
			Debug.Log( "Resume" );
			SoundController.Instance.ResumeBgm( "BGM_S_Region_" + _bgmIdx.ToString("00") );
			SoundController.Instance.OnTimeEndPlayingBGM = null;
			// Setting the callback to null before adding leaves PlayStartBGM as the only callback,
			// so the chain does not double up.
			SoundController.Instance.OnTimeEndPlayingBGM += PlayStartBGM;
		}
		else {
			int prevBGMNum = _bgmIdx;
			// Draws again until the index differs from the previous one, so this branch never
			// repeats the last track.
			while (prevBGMNum == _bgmIdx) {
				_bgmIdx =  Random.Range( 1, _regionBGMCount + 1 );
			}

			PlayBGM( "BGM_S_Region_" + _bgmIdx.ToString("00") );
			SoundController.Instance.OnTimeEndPlayingBGM = null;
			SoundController.Instance.OnTimeEndPlayingBGM += PlayStartBGM;
		}
    }
    #endregion

    #region Event Hanlders
    #endregion

}
