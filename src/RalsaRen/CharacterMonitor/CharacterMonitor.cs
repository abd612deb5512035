/*
 * Drives a Unity scene that spawns one hero or monster model at a time for inspection, shows its
 * Animator parameters as UI rows, and previews skill areas with gizmos. Awake caches scene objects
 * by path and creates the controller. Initialize must run after that to wire the left-panel input
 * fields, whose submit handlers call CreateMonster or ChangePlayerEquipment. Each spawn replaces
 * the previous object through ClearObject and rebuilds the parameter panel. One frame later it
 * loads default skill shape values into shared gizmo fields that OnDrawGizmos reads. A separate
 * coroutine chain, CheckVersion then DownloadAssets, loads the asset bundles listed in Config and,
 * on success, hands control back to the controller for login.
 */
namespace RalsaRen.CharacterMonitor
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.AI;
    using UnityEngine.UI;

    /*
     * ===Scripts===
     * [스크립트 설명]
     * Character Monitor에 우선적으로 들어가는 메인 스크립트입니다.
     */
    public class CharacterMonitor : View
    {
        //동기화 할 parameter 구조체
        public struct AnimatorParameterValue
        {
            /// <summary>
            /// Carries one Animator parameter's name, type and default to a parameter row; only the
            /// value field matching parameterType is meaningful, and every constructor zeroes the
            /// other two.
            /// </summary>
            public string parameterName;
            public AnimatorControllerParameterType parameterType;
            public bool boolValue;
            public int intValue;
            public float floatValue;

            /// <summary>
            /// Trigger parameters carry no value, so this overload needs only the name.
            /// </summary>
            public AnimatorParameterValue(string parameterName) //trigger.
            {
                this.parameterName = parameterName;
                this.parameterType = AnimatorControllerParameterType.Trigger;
                this.boolValue = false;
                this.intValue = 0;
                this.floatValue = 0.0f;
            }

            /// <summary>
            /// The overload is picked by the static type of the second argument, so passing
            /// defaultBool, defaultInt or defaultFloat each yields its own parameter type.
            /// </summary>
            public AnimatorParameterValue(string parameterName, bool boolValue)
            {
                this.parameterName = parameterName;
                this.parameterType = AnimatorControllerParameterType.Bool;
                this.boolValue = boolValue;
                this.intValue = 0;
                this.floatValue = 0.0f;
            }

            public AnimatorParameterValue(string parameterName, int intValue)
            {
                this.parameterName = parameterName;
                this.parameterType = AnimatorControllerParameterType.Int;
                this.boolValue = false;
                this.intValue = intValue;
                this.floatValue = 0.0f;
            }

            public AnimatorParameterValue(string parameterName, float floatValue)
            {
                this.parameterName = parameterName;
                this.parameterType = AnimatorControllerParameterType.Float;
                this.boolValue = false;
                this.intValue = 0;
                this.floatValue = floatValue;
            }
        }

        #region Variables

        CharacterMonitorController _controller;
        /// <summary>
        /// The setter casts with as, so assigning a controller that is not a
        /// CharacterMonitorController leaves _controller null; the asset bundle callbacks call
        /// through _controller directly.
        /// </summary>
        public override IViewController Controller
        {
            get
            {
                return this._controller;
            }

            protected set
            {
                this._controller = (value as CharacterMonitorController);
            }
        }
        /// <summary>
        /// The main camera's listener; it is turned off while a hero, which gets its own
        /// AudioListener, is shown, and turned back on by ClearObject.
        /// </summary>
        AudioListener m_mainAudioListener;
        private Transform m_trnfCreatedObject;//생성한 오브젝트. 변경시마다 재생성해야함.
        private Animator m_animCreatedObject;//생성한 오브젝트의 애니메이터.

        //Asset Bundle Variables
        int m_nDownFiles; // 다운로드 할 필요가 있는 파일의 개수
        int m_nDowndFiles; // 실제로 다운로드 한 파일의 개수
        string m_sAssetBundleURL; // 어셋번들을 받을 url
        /// <summary>
        /// Request for the bundle currently being loaded; it is disposed and set to null after each
        /// bundle or error.
        /// </summary>
        WWW m_www;
        bool isDownloading;
        /// <summary>
        /// Counts consecutive failed download passes; it is reset to zero after each bundle loads
        /// and checked against 1000 before a retry.
        /// </summary>
        private int m_nRetryCnt;

        //Camera Control Variables
        Camera m_camMain;
        Camera m_camUI;

        private CharacterMonitorTouchPanel m_touchPanel;

        //Console & Panel
        private Text m_consoleViewTextField;
        private Transform m_trnfLeftTopPanel;
        private Transform m_trnfLeftBottomPanel;
        private Transform m_trnfPlayerSettingGroup;
        private Transform m_trnfPlayerSettingGroupFoldout;
        private Transform m_trnfMonsterCreationGroup;
        private Transform m_trnfMonsterCreationGroupFoldout;
        private Transform m_trnfSettingsGroup;
        private Transform m_trnfSettingsGroupFoldout;

        //Player Setting
        private CharacterMonitorInputFieldControl m_playerGearSettingControl;
        private CharacterMonitorInputFieldControl m_monsterCreationControl;
        private CharacterMonitorInputFieldControl m_monsterCreationByIdControl;
        private CharacterMonitorInputFieldControl m_heroSkillSettingControl;

        //Animator
        private Transform m_trnfAnimatorParameterPanel;
        private Transform m_trnfPrameterContainer;
        private Transform m_trnfAnimatorParameterFoldoutButton;
        /// <summary>
        /// Maps each parameter row's GameObject name to its control, so Update can reach a row from
        /// the container child it reads.
        /// </summary>
        private Dictionary<string, CharacterMonitorParameterControl> m_dicParameterControls;

        #endregion

        #region Gizmos
        /// <summary>
        /// Gizmo shape state shared by the skill setters, the bottom-panel input listeners and
        /// OnDrawGizmos. anchorType 1 centers on this transform and 2 centers four units ahead of
        /// it. areaType 1 draws a sphere with angle lines, while 3 draws a box.
        /// </summary>
        private int anchorType = 1;
        private int areaType = 1;
        private int caster = 0;
        private float areaDistance = 0.0f;
        private float radius = 0.0f;
        private float angle = 360.0f;
        private float width = 0.0f;
        private float height = 0.0f;

        /// <summary>
        /// Set by DrawGizmo and cleared by ClearGizmo; OnDrawGizmos draws nothing while it is
        /// false.
        /// </summary>
        private bool isDraw = false;

        /// <summary>
        /// Last loaded skills; once either is non-null, InitGizmoDrawing stops re-registering input
        /// listeners.
        /// </summary>
        private HeroSkill heroSkill;
        private MonsterSkill monsterSkill;


        #endregion
        #region UnityEvents

        /// <summary>
        /// The lookups run while the panels are still active because GameObject.Find only returns
        /// active objects, and the panels are hidden only after their transforms are cached. Every
        /// path must exist in the scene, or GetComponent on the null result throws.
        /// </summary>
        public override void Awake()
        {
            Config.instance.SetCharacterMonitorFont();

            m_camMain = GameObject.Find("Main Camera").GetComponent<Camera>();
            m_camUI = GameObject.Find("UI Camera").GetComponent<Camera>();
            m_mainAudioListener = m_camMain.GetComponent<AudioListener>();

            m_consoleViewTextField = GameObject.Find("Canvas/ConsoleView/Text").GetComponent<Text>();

            //왼쪽 UI Panel 정보.
            m_trnfLeftTopPanel = GameObject.Find("Canvas/LeftTopPanel").transform;
            m_trnfLeftBottomPanel = GameObject.Find("Canvas/LeftBottomPanel").transform;
            m_trnfPlayerSettingGroup = GameObject.Find("Canvas/LeftTopPanel/SetPlayerGroup").transform;
            m_trnfPlayerSettingGroupFoldout = GameObject.Find("Canvas/LeftTopPanel/HeroCreationSectorTitle/FoldoutMark").transform;
            m_trnfMonsterCreationGroup = GameObject.Find("Canvas/LeftTopPanel/CreateMonsterGroup").transform;
            m_trnfMonsterCreationGroupFoldout = GameObject.Find("Canvas/LeftTopPanel/MonsterCreationSectorTitle/FoldoutMark").transform;
            m_trnfSettingsGroup = GameObject.Find("Canvas/LeftTopPanel/SettingsGroup").transform;
            m_trnfSettingsGroupFoldout = GameObject.Find("Canvas/LeftTopPanel/SettingsSectorTitle/FoldoutMark").transform;

            //Animator Parameter Panel 정보.
            m_trnfAnimatorParameterPanel = GameObject.Find("Canvas/AnimatorParameterPanel").transform;
            m_trnfPrameterContainer = GameObject.Find("Canvas/AnimatorParameterPanel/Parameters").transform;
            m_trnfAnimatorParameterFoldoutButton = GameObject.Find("Canvas/AnimatorParameterPanel/Title/Button").transform;

            //처음에는 껐다가 Start Event 코드를 통해 강제 업데이트
            m_trnfLeftTopPanel.gameObject.SetActive(false);
            m_trnfAnimatorParameterPanel.gameObject.SetActive(false);
            
            // Created here so InitializeAnimatorPanel and Update can use it before anything is
            // spawned.
            m_dicParameterControls = new Dictionary<string, CharacterMonitorParameterControl>();

            PhotonEngine.UseExistingOrCreateNewPhotonEngine("", "");
            // The controller is assigned last, after every reference it may reach through this
            // view has been cached.
            Controller = new CharacterMonitorController(this, 1);
        }

        /// <summary>
        /// Shows the left panel and wires its controls from the transforms cached in Awake, so it
        /// must run after Awake. Each call adds one more handler to the same events.
        /// </summary>
        public void Initialize()
        {
            m_trnfLeftTopPanel.gameObject.SetActive(true);

            m_touchPanel = GameObject.Find("Canvas/TouchPanel").GetComponent<CharacterMonitorTouchPanel>();
            // Dragging turns the spawned object only around world up; drags before any spawn are
            // ignored.
            m_touchPanel.OnDragYRotation += (yRotation) =>
            {
                if (m_trnfCreatedObject != null)
                {
                    m_trnfCreatedObject.Rotate(Vector3.up * yRotation);
                }
            };

            m_playerGearSettingControl = m_trnfPlayerSettingGroup.Find("SetHeroGearSlotPanel").GetComponent<CharacterMonitorInputFieldControl>();
            m_playerGearSettingControl.Initialize();
            m_playerGearSettingControl.OnClickedSubmitButton += (content) =>
            {
                // TryParse leaves 0 when the text is not an integer, so bad input requests gear 0,
                // which ChangePlayerEquipment reports as not found if no gear has that id.
                int gearId = 0;
                int.TryParse(content, out gearId);
                ChangePlayerEquipment(gearId);
            };

            m_monsterCreationControl = m_trnfLeftTopPanel.Find("CreateMonsterGroup/CreateMonsterPanel").GetComponent<CharacterMonitorInputFieldControl>();
            m_monsterCreationControl.Initialize();
            m_monsterCreationControl.OnClickedSubmitButton += (content) =>
            {
                // Bad input likewise becomes monster 0, and CreateMonster logs an error when no
                // monster has that id.
                int monsterId = 0;
                int.TryParse(content, out monsterId);
                CreateMonster(monsterId);
            };

            m_monsterCreationByIdControl = m_trnfLeftTopPanel.Find("CreateMonsterGroup/CreateMonsterByCharacterIdPanel").GetComponent<CharacterMonitorInputFieldControl>();
            m_monsterCreationByIdControl.Initialize();
            m_monsterCreationByIdControl.OnClickedSubmitButton += (content) =>
            {
                int characterId = 0;
                int.TryParse(content, out characterId);

                // Takes the first monster whose character id matches; if none matches, the submit
                // does nothing and logs nothing.
                Monster monster = Config.instance.MonsterList.Find(delegate (Monster a)
                {
                    return a.MonsterCharacterId == characterId;
                });

                if (monster != null)
                {
                    CreateMonster(monster.MonsterId);
                }
            };
            
            LogDebug("준비 완료.");

            //Native RenderQuality Setting.
            QualitySettings.SetQualityLevel(3);
        }

        /// <summary>
        /// Runs every frame but does work only on a frame with a key press while a spawned object
        /// with an Animator exists.
        /// </summary>
        void Update()
        {
            if (m_animCreatedObject != null && m_trnfPrameterContainer != null && Input.anyKeyDown)
            {
                // KeyCode values for letters equal their lowercase ASCII codes, so 97 + i maps i =
                // 0 to A and i = 9 to J. The loop runs 26 times, but only the first ten container
                // children are reachable. A row fires only if its name is a key in
                // m_dicParameterControls.
                int charASCIICode = 97;
                for (int i = 0; i < 26; i++)
                {
                    if (i < 10 && i < m_trnfPrameterContainer.childCount && Input.GetKeyDown((KeyCode)(charASCIICode + i)))
                    {
                        Transform trnfActiveParamterControl = m_trnfPrameterContainer.GetChild(i);
                        if (trnfActiveParamterControl != null && m_dicParameterControls.ContainsKey(trnfActiveParamterControl.name))
                        {
                            m_dicParameterControls[trnfActiveParamterControl.name].InvokeParameter();
                        }
                    }
                }
            }
        }

        #endregion

        #region Public UI Method

        /// <summary>
        /// The category strings come from the UI buttons; an unknown string matches no case and
        /// does nothing.
        /// </summary>
        public void OnClickFoldout(string category)
        {
            switch (category)
            {
                case "Parameters": SetPanelFoldout(m_trnfPrameterContainer, m_trnfAnimatorParameterFoldoutButton); break;
                case "SetPlayerGroup": SetPanelFoldout(m_trnfPlayerSettingGroup, m_trnfPlayerSettingGroupFoldout); break;
                case "CreateMonsterGroup": SetPanelFoldout(m_trnfMonsterCreationGroup, m_trnfMonsterCreationGroupFoldout); break;
                case "SettingsGroup": SetPanelFoldout(m_trnfSettingsGroup, m_trnfSettingsGroupFoldout); break;
            }
        }

        /// <summary>
        /// Flips the panel's active state. An open panel closes and its mark turns to 180 degrees
        /// on Z, while a closed one opens with the mark at 0. isFolded holds the new active state.
        /// </summary>
        private void SetPanelFoldout(Transform trnfPanel, Transform trnfFoldoutMark)
        {
            bool isFolded = !trnfPanel.gameObject.activeSelf;
            trnfFoldoutMark.localEulerAngles = Vector3.forward * (isFolded ? 0.0f : 180.0f);
            trnfPanel.gameObject.SetActive(isFolded);
        }

        /// <summary>
        /// Overwrites the single on-screen console line with the message in white and also writes
        /// it to the Unity log. The null check allows calls before Awake has cached the text field.
        /// </summary>
        public void LogDebug(string message)
        {
            if (m_consoleViewTextField != null)
            {
                m_consoleViewTextField.color = Color.white;
                m_consoleViewTextField.text = message;
            }
            Debug.Log(message);
        }

        /// <summary>
        /// Same as LogDebug, but the text is red and goes through Debug.LogError.
        /// </summary>
        public void LogError(string message)
        {
            if (m_consoleViewTextField != null)
            {
                m_consoleViewTextField.color = Color.red;
                m_consoleViewTextField.text = message;
            }
            Debug.LogError(message);
        }

        #endregion
        
        #region Animator public method

        /// <summary>
        /// Builds one UI row per Animator parameter of the spawned object and binds each row's
        /// change event to the matching Animator setter. Both spawn methods call it after caching
        /// the Animator. With nothing spawned it returns and leaves the panel as it was.
        /// </summary>
        public void InitializeAnimatorPanel()
        {
            if (m_trnfCreatedObject == null || m_animCreatedObject == null)
            {
                return; //Animator 객체가 없으므로 중단.
            }

            //재생성할 때 기존 parameter 삭제
            if (m_trnfPrameterContainer.childCount > 1 || m_dicParameterControls.Count > 0)
            {
                // Clears the previous object's rows and dictionary entries before new ones are
                // added under the same naming scheme.
                TerminateAnimatorPanel();
            }

            m_trnfAnimatorParameterPanel.gameObject.SetActive(true);

            AnimatorControllerParameter[] parameters = m_animCreatedObject.parameters;
            // One prefab loaded from Resources is cloned for every row.
            GameObject originParameterAttribute = Resources.Load<GameObject>("CharacterMonitor/ParameterAttribute");

            // Row letters start at 65, which is 'A'. guideIndex advances only for rows actually
            // created, so skipping "wepon" leaves no gap: parameters speed, wepon and attack get
            // rows A and B.
            int charASCIICode = 65;
            int guideIndex = 0;
            for (int i = 0; i < parameters.Length; i++)
            {
                //wepon 파라미터. 쓰지 않으므로 패스
                if (parameters[i].name == "wepon") continue;

                //MARK : 파라미터 UI 생성 및 초기값 변경.
                RectTransform rtrnsParamAttribute = GameObject.Instantiate(originParameterAttribute).GetComponent<RectTransform>();
                // The name is also the dictionary key read back in Update; a float parameter named
                // speed gives "Parameter:speed:Float".
                rtrnsParamAttribute.name = "Parameter:" + parameters[i].name + ":" + parameters[i].type;
                rtrnsParamAttribute.SetParent(m_trnfPrameterContainer);
                rtrnsParamAttribute.localPosition = Vector3.one;
                rtrnsParamAttribute.localScale = Vector3.one;
                // After parenting, the row is reset to unit scale and zero anchored position so
                // the container lays it out.
                rtrnsParamAttribute.anchoredPosition3D = Vector3.zero;

                string guideVariable = ((char)(charASCIICode + guideIndex)).ToString();

                CharacterMonitorParameterControl paramControl = rtrnsParamAttribute.GetComponent<CharacterMonitorParameterControl>();
                // Each case seeds the row with the parameter's default and forwards later edits to
                // the Animator. The lambdas read m_animCreatedObject only when invoked, so they
                // act on whatever object is current at that time.
                switch (parameters[i].type)
                {
                    case AnimatorControllerParameterType.Bool:
                        paramControl.Initialize(guideVariable, new AnimatorParameterValue(parameters[i].name, parameters[i].defaultBool));
                        paramControl.OnValueChangedBool += (paramName, value) =>
                        {
                            m_animCreatedObject.SetBool(paramName, value);
                        };
                        break;
                    case AnimatorControllerParameterType.Float:
                        paramControl.Initialize(guideVariable, new AnimatorParameterValue(parameters[i].name, parameters[i].defaultFloat));
                        paramControl.OnValueChangedFloat += (paramName, value) =>
                        {
                            m_animCreatedObject.SetFloat(paramName, value);
                        };
                        break;
                    case AnimatorControllerParameterType.Int:
                        paramControl.Initialize(guideVariable, new AnimatorParameterValue(parameters[i].name, parameters[i].defaultInt));
                        paramControl.OnValueChangedInt += (paramName, value) =>
                        {
                            m_animCreatedObject.SetInteger(paramName, value);
                        };
                        break;
                    case AnimatorControllerParameterType.Trigger:
                        paramControl.Initialize(guideVariable, new AnimatorParameterValue(parameters[i].name));
                        paramControl.OnActivatedTrigger += (paramName) =>
                        {
                            m_animCreatedObject.SetTrigger(paramName);
                        };
                        break;
                }

                m_dicParameterControls.Add(rtrnsParamAttribute.name, paramControl);
                guideIndex++;
            }

            // Reapplies the monitor font to the new rows and forces a canvas layout pass so the
            // rows are placed at once.
            Config.instance.SetCharacterMonitorFont();
            Canvas.ForceUpdateCanvases();
        }

        /// <summary>
        /// Destroys every row under the container, empties the dictionary and hides the panel; it
        /// does not touch the spawned object, so it also works with nothing spawned.
        /// </summary>
        public void TerminateAnimatorPanel()
        {
            for (int i = 0; i < m_trnfPrameterContainer.childCount; i++)
            {
                Destroy(m_trnfPrameterContainer.GetChild(i).gameObject);
            }
            m_dicParameterControls.Clear();
            m_trnfAnimatorParameterPanel.gameObject.SetActive(false);
        }
        #endregion

        #region Object public method
        /// <summary>
        /// 로드한 오브젝트를 지우는 함수.
        /// 그리고 Main AudioListener를 다시 켜는 함수.
        /// </summary>
        public void ClearObject()
        {
            // The camera listener is turned back on first, so audio still has a listener when no
            // object is spawned.
            m_mainAudioListener.enabled = true;

            if (m_animCreatedObject != null)
            {
                m_animCreatedObject = null;
            }

            if (m_trnfCreatedObject != null)
            {
                // Destroying the object also removes the AudioListener that CreateHero added to
                // it.
                Destroy(m_trnfCreatedObject.gameObject);
            }
        }
        /// <summary>
        /// Replaces the current object with the hero prefab for characterId and sets up audio,
        /// equipment and the parameter panel for it.
        /// </summary>
        public void CreateHero(int characterId)
        {
            ClearObject();
            m_mainAudioListener.enabled = false; //main audio out.

            //MARK : 캐릭터 생성 프리팹 로드.
            GameObject prefab = Resources.Load<GameObject>("Avatar/Player1"+ characterId);
            Transform instance = GameObject.Instantiate(prefab).transform;

            m_trnfCreatedObject = instance;
            m_trnfCreatedObject.position = Vector3.zero;
            m_trnfCreatedObject.localEulerAngles = Vector3.zero;
            // The hero carries the listener while the camera's listener is off, so one listener
            // stays active.
            m_trnfCreatedObject.gameObject.AddComponent<AudioListener>();
            m_animCreatedObject = instance.GetComponent<Animator>();

            // The prefab's CPlayerObject is swapped for CharacterMonitorHeroObject, which receives
            // characterId and later handles equipment changes.
            Destroy(instance.GetComponent<CPlayerObject>());
            CharacterMonitorHeroObject loadedEquipTable = instance.gameObject.AddComponent<CharacterMonitorHeroObject>();
            loadedEquipTable.Initialize(characterId);
            this.InitializeAnimatorPanel();

            // 캐릭터 생성 직후 영웅 스킬 정보를 보이기 위한 코드
            StartCoroutine(Sleep1Frame(SetDefaultHeroSkill));
        }

        /// <summary>
        /// Applies a gear from Config.GearList to the spawned hero. It logs an error and stops if
        /// nothing is spawned or the id is unknown. It does nothing on an object without
        /// CharacterMonitorHeroObject, such as a spawned monster.
        /// </summary>
        public void ChangePlayerEquipment(int gearId)
        {
            if (this.m_trnfCreatedObject == null)
            {
                LogError("Player Object를 먼저 생성해 주세요.");
                return;
            }

            Gear gear = Config.instance.GearList.Find(delegate (Gear a)
            {
                return a.GearId == gearId;
            });

            if (gear == null)
            {
                LogError("Gear ID " + gearId + " 를 찾을 수 없습니다.");
                return;
            }

            CharacterMonitorHeroObject playerObject = m_trnfCreatedObject.GetComponent<CharacterMonitorHeroObject>();
            if (playerObject != null)
            {
                // Only gear with slot id 6 sets the Animator "weapon" integer and weaponId before
                // the equipment swap.
                if (gear.EquippedSlotId == 6)
                {
                    // The parity of the thousands part picks the case. gearId 2005 gives 2005 /
                    // 1000 = 2 and 2 % 2 = 0, so weapon becomes 0 and weaponId 1. gearId 1005
                    // gives 1, so the default case sets weapon 1 and weaponId 0.
                    switch (gearId / 1000 % 2)
                    {
                        case 0:
                            if (gearId != 0)
                            {
                                this.m_animCreatedObject.SetInteger("weapon", 0);
                                playerObject.weaponId = 1;
                            }
                            else
                            {
                                this.m_animCreatedObject.SetInteger("weapon", 1);
                                playerObject.weaponId = 0;
                            }
                            break;
                        default:
                            this.m_animCreatedObject.SetInteger("weapon", 1);
                            playerObject.weaponId = 0;
                            break;
                    }
                }

                playerObject.ChangeEquipment(gear.EquippedSlotId, gearId);
            }
        }

        /// <summary>
        /// Replaces the current object with a monster from Config.MonsterList, loaded from the
        /// "monster" bundle. ClearObject runs first, so a failed lookup still leaves the scene
        /// empty.
        /// </summary>
        public void CreateMonster(int monsterId)
        {
            ClearObject();


            Monster monster = Config.instance.MonsterList.Find(delegate (Monster a)
            {
                return a.MonsterId == monsterId;
            });

            if (monster == null)
            {
                LogError("Monster " + monsterId + " is Null!");
                return;
            }

            // Character ids are zero-padded to four digits, so character id 12 loads asset
            // "mon_0012".
            GameObject prefab = Config.instance.LoadBundleAsset<GameObject>("monster", "mon_" + monster.MonsterCharacterId.ToString("0000"));
            if (prefab == null)
            {
                LogError("Monster Character mon_" + monster.MonsterCharacterId.ToString("0000") + " is Null!");
                return;
            }

            Transform instance = GameObject.Instantiate(prefab).transform;

            m_trnfCreatedObject = instance;
            m_animCreatedObject = instance.GetComponent<Animator>();
            // monster.Scale multiplies the prefab's own scale rather than replacing it.
            m_trnfCreatedObject.localScale *= monster.Scale;

            //에디터 모드에서 쉐이더가 초기화되는 문제를 방지하기 위한 보정작업
            EditorShaderFixer.FixEditorShader(instance.gameObject);

            //전투 이벤트를 패스 및 기존 MonsterObject를 없애버리고 새롭게 Component 부착.
            Destroy(instance.GetComponent<CMonsterObject>());
            CharacterMonitorMonsterObject monsterObject = instance.gameObject.AddComponent<CharacterMonitorMonsterObject>();
            monsterObject.monsterData = monster;

            // Sets the agent's speed from the monster data and feeds 0.3 times that speed into the
            // Animator "speed" float, so a MoveSpeed of 5 gives 1.5. The prefab must carry a
            // NavMeshAgent for this step.
            NavMeshAgent agent = monsterObject.GetComponent<NavMeshAgent>();
            agent.speed = monster.MoveSpeed;
            m_animCreatedObject.SetFloat("speed", monster.MoveSpeed * 0.3f);

            // 몬스터 스킬 정보 시각화
            StartCoroutine(Sleep1Frame(SetDefaultMonsterSkill));

            if (instance != null)
            {
                LogDebug("로드 완료 :: [ Monster ID : " + monster.MonsterId + " ][ Monster Character Id : mon_" + monster.MonsterCharacterId.ToString("0000") + " ]");
            }

            //Animator Parameter 정보 수정
            this.InitializeAnimatorPanel();
        }
        #endregion

        #region Settings Public Method
        /// <summary>
        /// 인스펙터에 들어있는 메소드로 Settings에 들어있는 Toggles가 On/Off될때마다 작동합니다.
        /// </summary>
        /// <param name="propertyName"></param>
        public void ToggleSettings(string propertyName)
        {
            // The toggle is found by a path built from propertyName; "IsPlayHitEvent" finds
            // ".../SettingsGroup/IsPlayHitEventToggle/ToggleBackground/Toggle". Its isOn is copied
            // into the static CharacterMonitorSettings flag of the same name, and unknown names
            // change nothing.
            Toggle toggle = GameObject.Find("Canvas/LeftTopPanel/SettingsGroup/" + propertyName + "Toggle/ToggleBackground/Toggle").GetComponent<Toggle>();
            switch (propertyName)
            {
                case "IsPlayCastingEvent": CharacterMonitorSettings.IsPlayCastingEvent = toggle.isOn; break;
                case "IsPlayHitEvent": CharacterMonitorSettings.IsPlayHitEvent = toggle.isOn; break;
                case "IsPlaySummonEvent": CharacterMonitorSettings.IsPlaySummonEvent = toggle.isOn; break;
                case "IsPlayProjectileEvent": CharacterMonitorSettings.IsPlayProjectileEvent = toggle.isOn; break;
                case "IsPlayBulletHitEvent": CharacterMonitorSettings.IsPlayBulletHitEvent = toggle.isOn; break;
            }
        }
        #endregion

        #region Assetbundle

        /// <summary>
        /// [콜백 메소드]
        /// Title Form의 OnClickAssetBundleUpdate로부터 불려온 메소드로, 컨트롤러에 GetGameAssetBundleList를 불러옵니다.
        /// </summary>
        public void GetAssetBundleList(object sender, System.EventArgs e)
        {
            // Passes the request straight to the controller.
            _controller.GetGameAssetBundleList();
        }

        /// <summary>
        /// [콜백 메소드]
        /// 어셋번들 로드 실패시 재시도를 돕습니다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void StartDownloadBundles(object sender, System.EventArgs e)
        {
            this.LogDebug("StartDownloadBundles :: " + this);
            // Restarts the whole chain from CheckVersion, which counts the bundles and then starts
            // DownloadAssets.
            StartCoroutine(CheckVersion());
        }

        /// <summary>
        /// [콜백 메소드]
        /// 어셋번들 로드 성공시 클라이언트에 로그인 시도.
        /// </summary>
        public void OnCompleteDownloadAssetBundles()
        {
            LogDebug("에셋 번들 로드 성공!");
            // The only path to this login is DownloadAssets finishing a pass without an error.
            this._controller.GameServerLogin();
        }

        /// <summary>
        /// Version List와 받아온 PacketBody.AssetBundleList를 대조하는 함수입니다.
        /// </summary>
        public IEnumerator CheckVersion()
        {
            // Yields once first, so counting starts on the next frame.
            yield return null;

            LogDebug("CheckVersion");
            m_nDownFiles = 0;
            m_sAssetBundleURL = Config.instance.SystemSettingList["assetBundleUrl"];
            LogDebug("AssetBundle URL = " + m_sAssetBundleURL);
            for (int i = 0; i < Config.instance.VersionList.Count; i++)
            {
                // Each VersionList entry is split on backticks into three parts. The URL is the
                // base URL, then part 0, then AssetBundleVersion, then part 1, and part 2 is the
                // integer cache version. int.Parse throws on a non-integer part 2, and an entry
                // with fewer than three parts throws IndexOutOfRangeException.
                string[] sArr = Config.instance.VersionList[i].Split('`');
                string sUrl = m_sAssetBundleURL + sArr[0] + Config.instance.AssetBundleVersion + sArr[1];
                int nVer = int.Parse(sArr[2]);

                if (!Caching.IsVersionCached(sUrl, nVer))
                {
                    // Only uncached bundles count toward the total shown in DownloadAssets'
                    // progress message.
                    m_nDownFiles++;
                }
                // Yields after every entry, so the check spreads over one frame per bundle.
                yield return null;
            }
            // Started by method name; DownloadAssets later restarts CheckVersion the same way.
            StartCoroutine("DownloadAssets");
        }

        /// <summary>
        /// 버전 차이가 존재할 경우, 파일을 다운로드 받는 역할을 수행합니다.
        /// </summary>
        public IEnumerator DownloadAssets()
        {
            // Loads every listed bundle into Config.AssetBundleRefList. A failure stops the loop,
            // waits 0.2 seconds and restarts CheckVersion. A pass with no failure calls
            // OnCompleteDownloadAssetBundles.
            bool bError = false;
            m_nDowndFiles = 0;
            string Message = Config.instance.Dic["A01_TXT_037"];
            LogDebug("DownloadAssets()");
            // Unity's cache must be ready before IsVersionCached or MarkAsUsed is called.
            while (!Caching.ready)
            {
                yield return null;
            }

            for (int i = 0; i < Config.instance.VersionList.Count; i++)
            {
                string[] sArr = Config.instance.VersionList[i].Split('`');
                string sUrl = m_sAssetBundleURL + sArr[0] + Config.instance.AssetBundleVersion + sArr[1];
                int nVer = int.Parse(sArr[2]);

                // Bundles already registered in Config are skipped entirely.
                if (Config.instance.GetAssetBundle(sUrl, nVer) == null)
                {
                    // Cached bundles are only marked as used. Uncached ones bump the download
                    // counter and show progress with the downloaded count and the total from
                    // CheckVersion.
                    if (Caching.IsVersionCached(sUrl, nVer))
                    {
                        Caching.MarkAsUsed(sUrl, nVer);
                    }
                    else
                    {
                        m_nDowndFiles++;
                        LogDebug(string.Format(Message,m_nDowndFiles, m_nDownFiles));
                    }
                    // Loads from the cache when this version is there and otherwise downloads it;
                    // the yield waits until the request completes.
                    m_www = WWW.LoadFromCacheOrDownload(sUrl, nVer);
                    if (!isDownloading)
                    {
                        isDownloading = false;
                    }
                    yield return m_www;
                    if (!string.IsNullOrEmpty(m_www.error))
                    {
                        // On error the request is freed and the loop is left at once, so later
                        // bundles are not tried in this pass, and m_nRetryCnt grows by one.
                        LogError("m_www.errorm_www.error : " + m_www.error + ":" + Time.time);
                        bError = true;
                        m_www.Dispose();
                        m_www = null;
                        System.GC.Collect();
                        m_nRetryCnt++;
                        break;
                    }

                    AssetBundleRef refBundle = new AssetBundleRef(sUrl, nVer);
                    refBundle.assetBundle = m_www.assetBundle;
                    // The key is the URL with the version appended, so URL ".../a.bundle" with
                    // version 7 gives ".../a.bundle7".
                    Config.instance.AssetBundleRefList.Add(sUrl + nVer, refBundle);

                    m_www.Dispose();
                    m_www = null;
                    System.GC.Collect();
                    // Each loaded bundle resets the retry count, so the limit below counts
                    // consecutive failures only.
                    m_nRetryCnt = 0;
                }
                else
                {
                    bError = false;
                }
            }

            if (!bError)
            {
                yield return null;
                this.OnCompleteDownloadAssetBundles();
                // Stops every coroutine on this component, this one included, after handing off to
                // the controller.
                StopAllCoroutines();
            }
            else
            {
                yield return new WaitForSeconds(0.2f);

                StopAllCoroutines();
                // m_nRetryCnt is incremented before this check. After the 1001st consecutive
                // failure it is 1001, no retry starts, and the chain ends.
                if (m_nRetryCnt <= 1000)
                {
                    StartCoroutine("CheckVersion");
                }
            }
        }

        #endregion

        #region GIZMO

        /// <summary>
        /// UI 설정 함수
        /// </summary>
        private void InitGizmoDrawing()
        {
            // Shows the shape panel, then binds its inputs to the gizmo fields only while no hero
            // or monster skill has been loaded. RemoveAllListeners before each AddListener keeps
            // one runtime handler per control.
            Transform trnfLeftBottomPanelSetShapeGroup = m_trnfLeftBottomPanel.Find("SetShapeGroup");
            Transform trnfLeftBottomPanelSetAreaPanel = trnfLeftBottomPanelSetShapeGroup.Find("SetAreaPanel");
            Transform trnfLeftBottomPanelSetAnchorTypePanel = trnfLeftBottomPanelSetShapeGroup.Find("SetAnchorTypePanel");
            Transform trnfLeftBottomPanelSetValuePanel = trnfLeftBottomPanelSetShapeGroup.Find("SetValuePanel");

            trnfLeftBottomPanelSetShapeGroup.gameObject.SetActive(true);
            if (this.heroSkill != null || this.monsterSkill != null)
            {
                return;
            }

            trnfLeftBottomPanelSetAreaPanel.Find("InputFieldDistance").GetComponent<InputField>().onValueChanged.RemoveAllListeners();
            trnfLeftBottomPanelSetAreaPanel.Find("InputFieldDistance").GetComponent<InputField>().onValueChanged.AddListener(delegate(string value)
            {
                // There is no empty check here, so clearing the field makes TryParse set
                // areaDistance to 0.
                float.TryParse(value, out this.areaDistance);
            });

            trnfLeftBottomPanelSetAnchorTypePanel.Find("ButtonSelf").GetComponent<Button>().onClick.RemoveAllListeners();
            trnfLeftBottomPanelSetAnchorTypePanel.Find("ButtonSelf").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                // Both buttons sit on the anchor-type panel and set anchorType, which selects the
                // center used in OnDrawGizmos.
                anchorType = 1;
            });

            trnfLeftBottomPanelSetAnchorTypePanel.Find("ButtonTarget").GetComponent<Button>().onClick.RemoveAllListeners();
            trnfLeftBottomPanelSetAnchorTypePanel.Find("ButtonTarget").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                anchorType = 2;
            });


            trnfLeftBottomPanelSetValuePanel.Find("InputFieldValue1").GetComponent<InputField>().onValueChanged.RemoveAllListeners();
            trnfLeftBottomPanelSetValuePanel.Find("InputFieldValue1").GetComponent<InputField>().onValueChanged.AddListener(delegate(string value)
            {
                // One field feeds both radius and width, because areaType decides which of them
                // the gizmo uses. An empty field keeps the old values, while text that is not a
                // number sets both to 0.
                if (value.Length > 0)
                {
                    float.TryParse(value, out this.radius);
                    float.TryParse(value, out this.width);
                }
            });
            trnfLeftBottomPanelSetValuePanel.Find("InputFieldValue2").GetComponent<InputField>().onValueChanged.RemoveAllListeners();
            trnfLeftBottomPanelSetValuePanel.Find("InputFieldValue2").GetComponent<InputField>().onValueChanged.AddListener(delegate (string value)
            {
                if (value.Length > 0)
                {
                    // The second field likewise feeds both angle and height.
                    float.TryParse(value, out this.angle);
                    float.TryParse(value, out this.height);
                }
            });

        }

        /// <summary>
        /// Unity editor callback; shapes are placed relative to this component's transform, not the
        /// spawned object. Nothing is drawn until DrawGizmo sets isDraw. Anchor types other than 1
        /// and 2 leave the center at zero, and area types other than 1 and 3 draw no shape.
        /// </summary>
        private void OnDrawGizmos()
        {
            Vector3 centerPos = Vector3.zero;

            if (isDraw)
            {
                if (anchorType == 1)
                {
                    Gizmos.color = new Color32(255, 255, 0, 128);
                    centerPos = this.transform.position;
                }
                else if (anchorType == 2)
                {
                    Gizmos.color = new Color32(255, 0, 255, 128);
                    centerPos = this.transform.position + this.transform.forward * 4.0f;
                }


                if (areaType == 1)
                {
                    // 0.017453292 converts degrees to radians, so an angle of 90 gives a half
                    // angle of 45 degrees, about 0.785 radians.
                    float centerHalfAngle = 0.017453292f * (this.angle / 2.0f);
                    Vector3 centerPos2 = centerPos + this.transform.forward * this.areaDistance;
                    Gizmos.DrawSphere(centerPos + this.transform.forward * this.areaDistance, radius);
                    Gizmos.color = new Color32(0, 0, 255, 128);
                    // Two blue lines leave the sphere center at plus and minus the half angle.
                    // Each takes its X from the sine and its Z from the cosine of that angle,
                    // times radius.
                    Gizmos.DrawLine(centerPos2, centerPos2 + new Vector3(Mathf.Sin(centerHalfAngle) * this.radius, centerPos.y, Mathf.Cos(centerHalfAngle) * this.radius));
                    Gizmos.DrawLine(centerPos2, centerPos2 + new Vector3(Mathf.Sin(-centerHalfAngle) * this.radius, centerPos.y, Mathf.Cos(centerHalfAngle) * this.radius));
                }
                else if (areaType == 3)
                {
                    // The box is width by 5 by height, centered areaDistance ahead of the anchor.
                    Gizmos.DrawCube(centerPos + this.transform.forward * this.areaDistance, new Vector3(this.width, 5.0f, this.height));
                }
            }

        }

        /// <summary>
        /// Runs one frame after CreateHero, finds the hero by the "Player" tag and reads its
        /// characterId.
        /// </summary>
        private void SetDefaultHeroSkill()
        {
            InitGizmoDrawing();
            int characterId = GameObject.FindWithTag("Player").GetComponent<CharacterMonitorHeroObject>().characterId;

            this.heroSkill = Config.instance.HeroSkillList.Find(delegate (HeroSkill hs)
            {
                // The character's default skill id is (characterId - 1) * 5 + 1, so character 3
                // uses skill 11. Its shape values are then copied into the gizmo fields, shown in
                // the panel, and drawing is turned on.
                return hs.HeroSkillId == (characterId - 1) * 5 + 1;
            });

            this.anchorType = this.heroSkill.AnchorType;
            this.areaType = this.heroSkill.AreaType;
            this.areaDistance = this.heroSkill.AreaDistance;
            this.radius = this.heroSkill.Radius;
            this.angle = this.heroSkill.Angle;
            this.width = this.heroSkill.Width;
            this.height = this.heroSkill.Height;

            InputSkillInfo();
            DrawGizmo();
        }

        /// <summary>
        /// Runs one frame after CreateMonster and finds the monster by the "Mob" tag.
        /// </summary>
        private void SetDefaultMonsterSkill()
        {
            InitGizmoDrawing();

            Monster monster = GameObject.FindWithTag("Mob").GetComponent<CharacterMonitorMonsterObject>().monsterData;

            // Takes the first MonsterList entry that shares the spawned monster's character id and
            // has at least one skill; this may differ from the spawned entry. If there is none,
            // drawing is turned off and the method returns.
            monster = Config.instance.MonsterList.Find(delegate (Monster m)
            {
                return m.MonsterCharacterId == monster.MonsterCharacterId && m.MonsterSkillList.Count > 0 ;
            });

            if (monster == null)
            {
                
                Debug.Log("Clear");
                ClearGizmo();
                return;
            }
            Debug.Log("Draw");
            monsterSkill = monster.MonsterSkill;
            this.anchorType = monsterSkill.AnchorType;
            this.areaType = monsterSkill.AreaType;
            this.areaDistance = monsterSkill.AreaDistance;
            this.radius = monsterSkill.Radius;
            this.angle = monsterSkill.Angle;
            this.width = monsterSkill.Width;
            this.height = monsterSkill.Height;

            InputSkillInfo();
            DrawGizmo();
        }

        /// <summary>
        /// Copies a hero skill's shape into the gizmo fields without refreshing the panel or
        /// enabling drawing.
        /// </summary>
        private void SetHeroSkill(int nSkillId)
        {
            this.heroSkill = Config.instance.HeroSkillList.Find(delegate (HeroSkill hs)
            {
                return hs.HeroSkillId == nSkillId;
            });

            this.anchorType = this.heroSkill.AnchorType;
            this.areaType = this.heroSkill.AreaType;
            this.areaDistance = this.heroSkill.AreaDistance;
            this.radius = this.heroSkill.Radius;
            this.angle = this.heroSkill.Angle;
            this.width = this.heroSkill.Width;
            this.height = this.heroSkill.Height;
        }

        private void DrawGizmo()
        {
            this.isDraw = true;
        }

        private void ClearGizmo()
        {
            this.isDraw = false;
        }

        /// <summary>
        /// Writes the current shape values back into the panel. For areaType 1 the two value fields
        /// show radius and angle; for any other type they show width and height, matching the
        /// shared listeners.
        /// </summary>
        private void InputSkillInfo()
        {
            Transform trnfLeftBottomPanelSetShapeGroup = m_trnfLeftBottomPanel.Find("SetShapeGroup");
            Transform trnfLeftBottomPanelSetAreaPanel = trnfLeftBottomPanelSetShapeGroup.Find("SetAreaPanel");
            Transform trnfLeftBottomPanelSetAnchorTypePanel = trnfLeftBottomPanelSetShapeGroup.Find("SetAnchorTypePanel");
            Transform trnfLeftBottomPanelSetValuePanel = trnfLeftBottomPanelSetShapeGroup.Find("SetValuePanel");

            trnfLeftBottomPanelSetAreaPanel.Find("InputFieldDistance").GetComponent<InputField>().text = this.areaDistance.ToString();
            trnfLeftBottomPanelSetValuePanel.Find("Title").GetComponent<Text>().text = areaType == 1 ? "Radius & Angle":"Width & Height";
            trnfLeftBottomPanelSetValuePanel.Find("InputFieldValue1").GetComponent<InputField>().text = areaType == 1 ? this.radius.ToString() : this.width.ToString();
            trnfLeftBottomPanelSetValuePanel.Find("InputFieldValue2").GetComponent<InputField>().text = areaType == 1 ? this.angle.ToString() : this.height.ToString();

        }


        #endregion

        /// <summary>
        /// Runs the action one frame later: the coroutine stops at yield return null when started
        /// and resumes on the next frame.
        /// </summary>
        private IEnumerator Sleep1Frame(System.Action action)
        {
            yield return null;
            action();
        }
    }
}
