/*
 * Runs a map popup with two tabs, a continent list and a local map of one continent, and sends the
 * player walking or teleporting to a chosen spot. Awake finds the background root, the character's
 * continent and the list-row prefab, then fills labels and wires the continent buttons; Start
 * picks the first tab from isGetWay. The local tab builds a map view and fills one shared scroll
 * list with NPCs, type-1 monsters or portals of m_continent; each row's name carries an id after a
 * colon that the click handlers parse back. Clicks pass through StartAutoMove or
 * StartAutoMoveToWalk to PlayerControl or to the delegates the owner assigns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PopupMapControl : MonoBehaviour
{
    /// <summary>
    /// Every Find path in this class is resolved under m_trnfBg; m_trnfImageMapItemPref is the row
    /// template cloned when a list needs more rows than the scroll content already holds.
    /// </summary>
    private Transform m_trnfBg;
    private Transform m_trnfImageMapItemPref;

    /// <summary>
    /// Hooks supplied by the owner of the popup. Each must be assigned before the path that calls
    /// it runs; only DisplayContinentInfo checks Teleport for null, and the others are called
    /// directly.
    /// </summary>
    public System.Func<string> GetPlayerLocationName;
    public System.Action<string> PlaySound;
    public System.Action<string, int, ToastPosition> DisplayToastMessage;
    public System.Action<int, Vector3, float> Teleport;
    public System.Action RequestClosePopup;

    /// <summary>
    /// Read only in Start to pick the opening tab: true opens Toggle0 (continent list), false opens
    /// Toggle1 (local map), so it must be set before Start runs.
    /// </summary>
    public bool isGetWay = false;    
    /// <summary>
    /// Continent whose map and NPC, monster and portal lists are shown; it starts as the selected
    /// character's continent and is replaced only at the end of DisplayContinentInfo.
    /// </summary>
    private Continent m_continent;

    /// <summary>
    /// Hold the map prefab instance for the local map now shown; each InitializeLocalmap replaces
    /// them after TerminateLocalmap destroys the previous one.
    /// </summary>
    private RectTransform m_rtrnfMapImage;
    private MapViewPopup m_mapView;

    //플레이어 이동
    //-------------
    private PlayerControl m_playerControl;
    private UnityEngine.AI.NavMeshAgent m_playerNavAgent;

    //------------------------
    // FrameWork
    //------------------------
    protected virtual void Awake()
    {
        // m_trnfBg must be found before InitString and InitButtons, because both resolve all their
        // paths from it. If no continent matches the character's ContinentId, m_continent stays
        // null.
        m_trnfBg = transform.Find("PopupBackground");        
        m_continent = Config.instance.ContinentList.Find((a) => a.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId);
        // Only the transform of the bundle asset is kept; the Display*List methods clone it and do
        // not edit it.
        m_trnfImageMapItemPref = Config.instance.LoadBundleAsset<GameObject>("gui_map", "ImageMapItem").transform;

        InitString();
        InitButtons();
    }
        
    /// <summary>
    /// The child index under Content doubles as the continent id, so child 2 calls
    /// DisplayContinentInfo(2). The copy into nContinentId gives each lambda its own value; a
    /// lambda capturing the for-loop variable would see its final value. RemoveAllListeners keeps a
    /// repeated call from stacking handlers.
    /// </summary>
    private void InitButtons()
    {
        Transform trnfContent = m_trnfBg.Find("Display0/Scroll View/Viewport/Content");
        for (int i = 0; i < trnfContent.childCount; i++)
        {
            int nContinentId = i;
            Button btn = trnfContent.GetChild(i).GetComponent<Button>();
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {                
                DisplayContinentInfo(nContinentId);
            });
        }
    }

    private void InitString()
    //각 버튼 문구 셋팅
    {
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A02_NAME_001"];
        m_trnfBg.Find("Toggles/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_036"];
        m_trnfBg.Find("Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_037"];

        // str_level is a format string that receives the minimum level as {0} and the maximum as
        // {1}.
        string str_level = Config.instance.Dic["A02_TXT_132"];
        for (int i = 0; i < Config.instance.ContinentList.Count; i++)
        {
            // Rows are paired by name and id: row "ButtonRegion" + i shows the continent whose
            // ContinentId equals i, for i from 0 to Count-1. If either the row or the continent is
            // missing, that index is skipped.
            Continent continent = Config.instance.ContinentList.Find((c) => c.ContinentId == i);
            Transform trnfLabel = m_trnfBg.Find("Display0/Scroll View/Viewport/Content/ButtonRegion" + i);
            if (continent != null && trnfLabel != null)
            {
                trnfLabel.Find("Image/Text").GetComponent<Text>().text = continent.Name;
                trnfLabel.Find("Image/TextLevel").GetComponent<Text>().text = string.Format(str_level, continent.MinLevel, continent.MaxLevel);
            }
        }

        m_trnfBg.Find("Display1/ImageToggles/Toggles/ToggleMap0/Label").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_038"];
        m_trnfBg.Find("Display1/ImageToggles/Toggles/ToggleMap1/Label").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_039"];
        m_trnfBg.Find("Display1/ImageToggles/Toggles/ToggleMap2/Label").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_040"];
        m_trnfBg.Find("Display1/ImageToggles/Image/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_049"];
    }

    //------------------------
    // 인터페이스
    //------------------------
    private void Start()
    {
        // Setting isOn raises the toggle's onValueChanged only when the value actually changes, so
        // a toggle already on in the scene raises nothing here.
        if(isGetWay)
            m_trnfBg.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
        else
            m_trnfBg.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;

        // FindObjectOfType returns null when no PlayerControl exists; the nav agent is fetched
        // only when one is found.
        m_playerControl = FindObjectOfType<PlayerControl>();
        if (m_playerControl != null)
        {
            m_playerNavAgent = m_playerControl.GetComponent<UnityEngine.AI.NavMeshAgent>();
        }
    }

    /// <summary>
    /// The tab index is the last character of the toggle name, so "Toggle1" gives 1; only a single
    /// trailing digit is read, so "Toggle10" would give 0. A selected label gets size 32, dark
    /// brown and an outline; a deselected one returns to size 30 in the lighter colour with no
    /// outline.
    /// </summary>
    public void OnValueChangedTab(Toggle toggle)
    {
        Text txt_Toggle = toggle.transform.Find("Label").GetComponent<Text>();
        int nToggle = int.Parse(toggle.name.Substring(toggle.name.Length - 1));

        if (toggle.isOn)
        {
            txt_Toggle.fontSize = 32;
            txt_Toggle.color = new Color32(109, 60, 30, 255);
            txt_Toggle.transform.GetComponent<Outline>().enabled = true;

            switch (nToggle)
            {
                case 0://전체지도                    
                    m_trnfBg.Find("Display0").gameObject.SetActive(true);
                    // Destroys the current map view before Display1 is hidden, so no map instance
                    // is left under the inactive panel.
                    TerminateLocalmap();
                    m_trnfBg.Find("Display1").gameObject.SetActive(false);
                    m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A02_NAME_001"];
                    break;

                case 1://지역지도
                    m_trnfBg.Find("Display0").gameObject.SetActive(false);
                    // Resets the sub-tabs to the NPC toggle before Display1 becomes visible.
                    DisplayLocalInfo();
                    m_trnfBg.Find("Display1").gameObject.SetActive(true);
                    // In Town or Region the map scene comes from m_continent: id 0 gives "Town",
                    // and id 3 gives "Region_03" because the "00" format pads to two digits. In
                    // any other location the scene of the current InGame view is used.
                    if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
                    {
                        if(m_continent.ContinentId == 0)
                        {
                            InitializeLocalmap("Town");
                        }
                        else
                        {
                            InitializeLocalmap("Region_" + m_continent.ContinentId.ToString("00"));
                        }
                    }
                    else
                    {
                        InitializeLocalmap(GetLocalSceneName());
                    }
                    break;
            }
        }
        else
        {
            txt_Toggle.fontSize = 30;
            txt_Toggle.color = new Color32(219, 167, 113, 255);
            txt_Toggle.transform.GetComponent<Outline>().enabled = false;
        }
    }

    private string GetLocalSceneName()
    {
        string sceneName = string.Empty;
        // The cast throws InvalidCastException if ControlledView is not an InGame; the result is
        // the name of the scene holding that view's GameObject.
        sceneName = ((InGame)InGameController.Inst.ControlledView).gameObject.scene.name;

        return sceneName;
    }

    /// <summary>
    /// Tears down any previous view, derives the continent id from the scene name, and sets the
    /// title. It then instantiates the map prefab under Display1/ImageMap, initializes it with the
    /// scene name and subscribes its click event. Map clicks always take the walking path through
    /// StartAutoMoveToWalk.
    /// </summary>
    private void InitializeLocalmap(string sSceneName)
    {
        TerminateLocalmap();
        int nContinentId = GetContinentId(sSceneName);
        if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
        {
            // In Town or Region the title is the name of the continent matching the parsed id;
            // elsewhere it comes from the GetPlayerLocationName delegate.
            m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.ContinentList.Find((continent) => continent.ContinentId == nContinentId).Name;
        }
        else
        {
            m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = GetPlayerLocationName();
        }

        m_rtrnfMapImage = Config.instance.LoadBundleAsset<GameObject>("gui_map", "MapImageOnPopup").GetComponent<RectTransform>();
        m_rtrnfMapImage = Instantiate(m_rtrnfMapImage) as RectTransform;        
        // SetParent with one argument keeps the world position, so the next three lines reset
        // local position, rotation and scale to sit flush in the map frame.
        m_rtrnfMapImage.SetParent(m_trnfBg.Find("Display1/ImageMap").transform);
        m_rtrnfMapImage.localPosition = Vector3.zero;
        m_rtrnfMapImage.eulerAngles = Vector3.zero;
        m_rtrnfMapImage.localScale = Vector3.one;

        m_mapView = m_rtrnfMapImage.GetComponent<MapViewPopup>();
        m_mapView.Initialize(sSceneName);
        // TerminateLocalmap removes this subscription before the view is destroyed.
        m_mapView.OnClickMap += StartAutoMoveToWalk;

        if (m_playerControl == null)
        {
            m_playerControl = FindObjectOfType<PlayerControl>();
        }
    }

    /// <summary>
    /// Unity's overloaded null check treats a destroyed component as null, so once the deferred
    /// Destroy has completed, the guard also skips a view destroyed earlier.
    /// </summary>
    private void TerminateLocalmap ()
    {
        if (m_mapView == null)
        {
            return;
        }

        m_mapView.OnClickMap -= StartAutoMoveToWalk;
        Destroy(m_mapView);
        Destroy(m_mapView.gameObject);
    }

    /// <summary>
    /// Does nothing without a PlayerControl. Otherwise it turns the clicked scene name into a
    /// continent id, walks there and closes the popup.
    /// </summary>
    private void StartAutoMoveToWalk(string sSceneName, Vector3 destination)
    {
        if (m_playerControl != null)
        {
            int nContinentId = GetContinentId(sSceneName);
            AutoMoveToWalk(nContinentId, destination);
            RequestClosePopup();
        }
    }

    /// <summary>
    /// Chooses between teleporting and walking for list-row clicks. Teleport is allowed only when
    /// the character's VIP level exists, has TeleportEnabled, and the character is not flying; a
    /// null VIP level means walking. On the teleport branch the popup is not closed here, while the
    /// walking branch closes it.
    /// </summary>
    private void StartAutoMove(string sSceneName, Vector3 destination)
    {
        if (m_playerControl != null)
        {
            int nContinentId = GetContinentId(sSceneName);

            bool isteleportEnabled = false;
            VIPLevel vipLevel = Config.instance.SelectedPlayCharacter.GetMyVIPLevel();
            if (vipLevel != null)
            {
                isteleportEnabled = vipLevel.TeleportEnabled && !Config.instance.SelectedPlayCharacter.IsFlying;
            }

            if (isteleportEnabled)
            {                
                //텔레포트유저
                if(Config.instance.SelectedPlayCharacter.LastCompletedMainChapterId < m_continent.EnterRequiredMainChapterId)
                {
                    // The format fills {0} with the required chapter id, and the toast goes to the
                    // top of the screen.
                    DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_050"], m_continent.EnterRequiredMainChapterId), 0, ToastPosition.Top);
                    return;
                }

                if (nContinentId == Config.instance.SelectedPlayCharacter.ContinentId)
                {                    
                    // The destination is adjusted only when the target lies on the character's
                    // current continent, and the flying state is passed along.
                    destination = InGameController.Inst.AdjustDestinationPoint(destination, Config.instance.SelectedPlayCharacter.IsFlying);
                }

                if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
                {
                    // The teleport keeps the player's current yaw.
                    Teleport(nContinentId, destination, m_playerControl.transform.eulerAngles.y);
                }
                else
                {
                    AutoMoveToWalk(nContinentId, destination);
                }
            }
            else
            {
                //일반유저
                AutoMoveToWalk(nContinentId, destination);
                RequestClosePopup();
            }
        }
    }

    /// <summary>
    /// Outside Town and Region it first starts a move with continent argument 0. If the popup shows
    /// a continent other than the character's, it checks the chapter gate, switches the popup back
    /// to the character's continent and rebuilds the map from the current scene. It then restarts
    /// the move with the real id and draws the path on the current map view.
    /// </summary>
    private void AutoMoveToWalk(int nContinentId, Vector3 destination)
    {
        if (InGameController.Inst.Location != PlayerLocation.Town && InGameController.Inst.Location != PlayerLocation.Region)
        {
            m_playerControl.StopAuto(false);
            m_playerControl.AutoMoveTarget(0, destination, 3f, false);
        }

        Continent myContinent = Config.instance.ContinentList.Find((a) => a.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId);        
        if (m_continent.ContinentId != myContinent.ContinentId)
        {
            if (Config.instance.SelectedPlayCharacter.LastCompletedMainChapterId < m_continent.EnterRequiredMainChapterId)
            {
                DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_050"], m_continent.EnterRequiredMainChapterId), 0, ToastPosition.Top);
                return;
            }

            // Switching back through DisplayContinentInfo can also trigger its walking or teleport
            // branch. Turning Toggle1 on raises an event only when it was off, so the map is
            // rebuilt explicitly on the next line.
            DisplayContinentInfo(myContinent);
            InitializeLocalmap(GetLocalSceneName());
            DisplayLocalInfo();
        }
        m_playerControl.StopAuto(false);
        m_playerControl.AutoMoveTarget(nContinentId, destination, 3f, false);
        // m_mapView here is the view created most recently, which may be the one just rebuilt
        // above.
        m_mapView.StartDrawPath();
    }

    //오픈가능한 지역 관련
    //------------------------
    public void DisplayContinentInfo(int nContinentId)
    {
        // An unknown id only logs and returns, so buttons without a matching continent do nothing.
        Continent continent = Config.instance.ContinentList.Find((a) => a.ContinentId == nContinentId);
        if (continent == null)
        {
            Debug.Log("Continent is null, Continent Id : " + nContinentId);
            return;
        }
        DisplayContinentInfo(continent);
    }

    /// <summary>
    /// Blocks continents whose required chapter is not yet cleared. Below the lowest
    /// teleport-capable VIP level, the player walks to the continent start and the popup closes. A
    /// teleport-enabled level teleports to the start using the stored rotation when the delegate is
    /// set. Without teleport, the continent is shown only if its map image asset exists. The last
    /// step sets m_continent and turns on the local-map tab.
    /// </summary>
    public void DisplayContinentInfo(Continent continent)
    {
        if (Config.instance.SelectedPlayCharacter.LastCompletedMainChapterId < continent.EnterRequiredMainChapterId)
        {
            DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_050"], continent.EnterRequiredMainChapterId), 0, ToastPosition.Top);
            return;
        }

        // Find returns the first teleport-enabled entry in list order, or null if none has
        // TeleportEnabled set.
        VIPLevel vipTeleportEnabled = Config.instance.VIPLevelList.Find(match => match.TeleportEnabled == true);
        if (Config.instance.SelectedPlayCharacter.VIPLevel < vipTeleportEnabled.VipLevel)
        {
            Vector3 destination = new Vector3(continent.StartXPosition, continent.StartYPosition, continent.StartZPosition);
            if (m_playerControl != null)
            {
                m_playerControl.StopAuto(false);
                m_playerControl.AutoMoveTarget(continent.ContinentId, destination, 3.0f, false);
            }
            RequestClosePopup();
            return;
        }

        // If the character's level allows teleport but Teleport is null, control falls through to
        // the last two lines and the continent is displayed instead.
        if (Config.instance.SelectedPlayCharacter.GetMyVIPLevel().TeleportEnabled)
        {
            if (Teleport != null)
            {
                Vector3 destination = new Vector3(continent.StartXPosition, continent.StartYPosition, continent.StartZPosition);
                Teleport(continent.ContinentId, destination, Config.instance.SelectedPlayCharacter.TeleportRotationY);
                return;
            }
        }
        else
        {
            //일반유저
            if (continent.ContinentId == 0)
            {
                // Map image assets follow the same naming as the scenes: "MapImage_Town" for id 0
                // and, for example, "MapImage_Region_05" for id 5.
                if (!Config.instance.ContainsBundleAsset("gui_map", "MapImage_Town"))
                {                                        
                    return;
                }
            }
            else
            {
                if (!Config.instance.ContainsBundleAsset("gui_map", "MapImage_Region_" + continent.ContinentId.ToString("00")))
                {
                    return;
                }
            }
        }
        m_continent = continent;
        m_trnfBg.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
    }

    /// <summary>
    /// With allowSwitchOff briefly on, all three toggles can be turned off. Turning ToggleMap0 back
    /// on is then a real change and raises its event even if it was already selected, so the NPC
    /// list is rebuilt. Setting it to true directly would change nothing while it is on.
    /// </summary>
    private void DisplayLocalInfo()
    {
        // 'Toggle' 컴포넌트의 OnValueChanged(Boolean) 돔작에 문을 열어둠(for 게임 실행 시 지도 보일 시 캐릭터 위치값을 파싱하기 위함)
        m_trnfBg.Find("Display1/ImageToggles/Toggles").GetComponent<ToggleGroup>().allowSwitchOff = true;
        m_trnfBg.Find("Display1/ImageToggles/Toggles/ToggleMap0").GetComponent<Toggle>().isOn = false;
        m_trnfBg.Find("Display1/ImageToggles/Toggles/ToggleMap1").GetComponent<Toggle>().isOn = false;
        m_trnfBg.Find("Display1/ImageToggles/Toggles/ToggleMap2").GetComponent<Toggle>().isOn = false;
        m_trnfBg.Find("Display1/ImageToggles/Toggles/ToggleMap0").GetComponent<Toggle>().isOn = true;
        m_trnfBg.Find("Display1/ImageToggles/Toggles").GetComponent<ToggleGroup>().allowSwitchOff = false;
    }

    /// <summary>
    /// The index comes from the last name character, so "ToggleMap2" gives 2. The lists are
    /// refreshed only in Town or Region; elsewhere the toggles only change their label style.
    /// </summary>
    public void OnValueChangedToggleMap(Toggle toggle)
    {
        int nToggle = int.Parse(toggle.name.Substring(toggle.name.Length - 1));

        Transform trnfImageToggle = m_trnfBg.Find("Display1/ImageToggles/Toggles");

        Text txt_Toggle = toggle.transform.Find("Label").GetComponent<Text>();

        if (toggle.isOn)
        {            
            txt_Toggle.color = new Color32(109, 60, 30, 255);
            txt_Toggle.transform.GetComponent<Outline>().enabled = true;
            if (InGameController.Inst.Location == PlayerLocation.Town || InGameController.Inst.Location == PlayerLocation.Region)
            {
                switch (nToggle)
                {
                    case 0://NPC
                        DisplayNPCList();
                        Transform trnfNpcLabel = trnfImageToggle.Find("ToggleMap0/Label");
                        break;

                    case 1://일반몬스터
                        DisplayMonsterList();
                        break;

                    case 2://포탈
                        DisplayPortalList();
                        break;
                }
            }
        }
        else
        {
            txt_Toggle.color = new Color32(219, 167, 113, 255);
            txt_Toggle.transform.GetComponent<Outline>().enabled = false;
        }
    }

    /// <summary>
    /// Reuses existing rows in order and clones the prefab for any extras. Rows beyond the list are
    /// destroyed from the end: with 5 rows and 3 NPCs, rows 0 to 2 are rewritten and rows 4 and 3
    /// are removed; with 2 rows and 4 NPCs, 2 are reused and 2 created.
    /// </summary>
    private void DisplayNPCList()
    {
        Transform trnfContent = m_trnfBg.Find("Display1/ImageToggles/Scroll View/Viewport/Content");
        int nMaxContentItemCount = trnfContent.childCount;

        List<Npc> npcList = m_continent.NpcList;
        for (int i = 0; i < npcList.Count; i++)
        {
            if (i < nMaxContentItemCount)//기존 마련된 장소 보다 적으면 바로 입력하기
            {
                trnfContent.GetChild(i).Find("Text").GetComponent<Text>().text = npcList[i].Name;
                trnfContent.GetChild(i).Find("Text/TextLevel").GetComponent<Text>().text = string.Empty;
                // The row name "ImageMapItem:<NpcId>" is the only link from a row to its NPC;
                // OnClickNpc parses it back.
                trnfContent.GetChild(i).name = "ImageMapItem:" + npcList[i].NpcId;

                // The listener sits on the Text child, so the handler reaches the row through that
                // child's parent.
                Button btn = trnfContent.GetChild(i).Find("Text").GetComponent<Button>();
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(OnClickNpc);
            }
            else//기존 내용자체가 모자르면 프리팹 생성하여 만든 뒤 동작
            {
                Transform trnfItem = (Transform)Instantiate(m_trnfImageMapItemPref, trnfContent.position, Quaternion.identity);

                RectTransform rtrnfImageMapItem = trnfItem.GetComponent<RectTransform>();
                rtrnfImageMapItem.name = "ImageMapItem:" + npcList[i].NpcId;
                // SetParent keeps the world transform, so anchored position, offsets, scale and
                // rotation are reset afterwards; both offsets are (0, 1).
                rtrnfImageMapItem.SetParent(trnfContent);
                rtrnfImageMapItem.anchoredPosition3D = new Vector3(0, 0, 0);
                rtrnfImageMapItem.offsetMax = new Vector2(0, 1);
                rtrnfImageMapItem.offsetMin = new Vector2(0, 1);
                rtrnfImageMapItem.localScale = new Vector3(1, 1, 1);
                rtrnfImageMapItem.localEulerAngles = new Vector3(0, 0, 0);
                trnfItem.Find("Text").GetComponent<Text>().text = npcList[i].Name;
                trnfItem.Find("Text/TextLevel").GetComponent<Text>().text = string.Empty;

                Button btn = rtrnfImageMapItem.Find("Text").GetComponent<Button>();
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(OnClickNpc);
            }
        }

        //지울 프리팹이 있을 경우
        if (nMaxContentItemCount > npcList.Count)
        {
            int nDeleteCount = nMaxContentItemCount - npcList.Count;//지울 갯수
            for (int i = 0; i < nDeleteCount; i++)
            {
                // DestroyImmediate shrinks childCount at once, and deleting from the highest index
                // down keeps the remaining indices valid. Rows are added only when the list is
                // longer than the existing rows, so additions and deletions never happen in the
                // same call.
                DestroyImmediate(trnfContent.GetChild(nMaxContentItemCount - 1 - i).gameObject);
            }
        }
    }

    private void OnClickNpc()
    {
        // The selected object is the Text button, and its parent is the row, so "ImageMapItem:12"
        // gives 12; a name without a colon would throw.
        int nNpcId = int.Parse(EventSystem.current.currentSelectedGameObject.transform.parent.name.Split(':')[1]);
        Npc npc = m_continent.NpcList.Find((a) => a.NpcId == nNpcId);
        Vector3 destination = new Vector3(npc.XPosition, npc.YPosition, npc.ZPosition);
        // The target is offset 2 units on the x/z plane at angle YRotation + 90 degrees: for
        // YRotation 0, cos 90 = 0 and sin 90 = 1, giving an offset of (0, 0, 2).
        destination += new Vector3(Mathf.Cos((npc.YRotation + 90) * Mathf.Deg2Rad) * 2, 0, Mathf.Sin((npc.YRotation + 90) * Mathf.Deg2Rad) * 2);
        StartAutoMove(GetContinentSceneName(npc.ContinentId), destination);
    }

    private void DisplayMonsterList()
    {
        Transform trnfContent = m_trnfBg.Find("Display1/ImageToggles/Scroll View/Viewport/Content");
        int nMaxContentItemCount = trnfContent.childCount;

        // Only monsters with Type 1 are listed, and the same filter is applied again on click.
        List<ContinentMonster> monsterList = m_continent.ContinentMonsterList.FindAll((a) => a.Type == 1);
        for (int i = 0; i < monsterList.Count; i++)
        {
            if (i < nMaxContentItemCount)//기존 마련된 장소 보다 적으면 바로 입력하기
            {
                trnfContent.GetChild(i).Find("Text").GetComponent<Text>().text = monsterList[i].Name;
                // The level line formats Level into the localized template; the NPC and portal
                // lists leave it empty.
                trnfContent.GetChild(i).Find("Text/TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_133"], monsterList[i].Level);
                trnfContent.GetChild(i).name = "ImageMapItem:" + monsterList[i].MonsterCharacterId;

                Button btn = trnfContent.GetChild(i).Find("Text").GetComponent<Button>();
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(OnClickMonster);
            }
            else//기존 내용자체가 모자르면 프리팹 생성하여 만든 뒤 동작
            {
                Transform trnfItem = (Transform)Instantiate(m_trnfImageMapItemPref, trnfContent.position, Quaternion.identity);

                RectTransform rtrnfImageMapItem = trnfItem.GetComponent<RectTransform>();
                rtrnfImageMapItem.name = "ImageMapItem:" + monsterList[i].MonsterCharacterId;
                rtrnfImageMapItem.SetParent(trnfContent);
                rtrnfImageMapItem.anchoredPosition3D = new Vector3(0, 0, 0);
                rtrnfImageMapItem.offsetMax = new Vector2(0, 1);
                rtrnfImageMapItem.offsetMin = new Vector2(0, 1);
                rtrnfImageMapItem.localScale = new Vector3(1, 1, 1);
                rtrnfImageMapItem.localEulerAngles = new Vector3(0, 0, 0);
                trnfItem.Find("Text").GetComponent<Text>().text = monsterList[i].Name;
                trnfItem.Find("Text/TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_133"], monsterList[i].Level);

                Button btn = rtrnfImageMapItem.Find("Text").GetComponent<Button>();
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(OnClickMonster);
            }
        }

        //지울 프리팹이 있을 경우
        if (nMaxContentItemCount > monsterList.Count)
        {
            int nDeleteCount = nMaxContentItemCount - monsterList.Count;//지울 갯수
            for (int i = 0; i < nDeleteCount; i++)
            {
                DestroyImmediate(trnfContent.GetChild(nMaxContentItemCount - 1 - i).gameObject);
            }
        }
    }

    private void OnClickMonster()
    {
        // Looks up the monster by both id and Type 1, then moves to its stored position with no
        // offset.
        int nMonId = int.Parse(EventSystem.current.currentSelectedGameObject.transform.parent.name.Split(':')[1]);
        ContinentMonster monster = m_continent.ContinentMonsterList.Find((a) => a.MonsterCharacterId == nMonId && a.Type == 1);
        Vector3 destination = new Vector3(monster.XPosition, monster.YPosition, monster.ZPosition);
        StartAutoMove(GetContinentSceneName(monster.ContinentId), destination);
    }

    private void DisplayPortalList()
    {
        Transform trnfContent = m_trnfBg.Find("Display1/ImageToggles/Scroll View/Viewport/Content");
        int nMaxContentItemCount = trnfContent.childCount;

        // The portal id field is spelled PotalId in Portal, and both the row name and the click
        // lookup use it.
        List<Portal> portalList = m_continent.PortalList;
        for (int i = 0; i < portalList.Count; i++)
        {
            if (i < nMaxContentItemCount)//기존 마련된 장소 보다 적으면 바로 입력하기
            {
                trnfContent.GetChild(i).Find("Text").GetComponent<Text>().text = portalList[i].Name;
                trnfContent.GetChild(i).Find("Text/TextLevel").GetComponent<Text>().text = string.Empty;
                trnfContent.GetChild(i).name = "ImageMapItem:" + portalList[i].PotalId;

                Button btn = trnfContent.GetChild(i).Find("Text").GetComponent<Button>();
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(OnClickPortal);
            }
            else//기존 내용자체가 모자르면 프리팹 생성하여 만든 뒤 동작
            {
                Transform trnfItem = (Transform)Instantiate(m_trnfImageMapItemPref, trnfContent.position, Quaternion.identity);

                RectTransform rtrnfImageMapItem = trnfItem.GetComponent<RectTransform>();
                rtrnfImageMapItem.name = "ImageMapItem:" + portalList[i].PotalId;
                rtrnfImageMapItem.SetParent(trnfContent);
                rtrnfImageMapItem.anchoredPosition3D = new Vector3(0, 0, 0);
                rtrnfImageMapItem.offsetMax = new Vector2(0, 1);
                rtrnfImageMapItem.offsetMin = new Vector2(0, 1);
                rtrnfImageMapItem.localScale = new Vector3(1, 1, 1);
                rtrnfImageMapItem.localEulerAngles = new Vector3(0, 0, 0);
                trnfItem.Find("Text").GetComponent<Text>().text = portalList[i].Name;
                trnfItem.Find("Text/TextLevel").GetComponent<Text>().text = string.Empty;

                Button btn = rtrnfImageMapItem.Find("Text").GetComponent<Button>();
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(OnClickPortal);
            }
        }

        //지울 프리팹이 있을 경우
        if (nMaxContentItemCount > portalList.Count)
        {
            int nDeleteCount = nMaxContentItemCount - portalList.Count;//지울 갯수
            for (int i = 0; i < nDeleteCount; i++)
            {
                DestroyImmediate(trnfContent.GetChild(nMaxContentItemCount - 1 - i).gameObject);
            }
        }
    }

    private void OnClickPortal()
    {
        int nPortalId = int.Parse(EventSystem.current.currentSelectedGameObject.transform.parent.name.Split(':')[1]);
        Portal portal = m_continent.PortalList.Find((a) => a.PotalId == nPortalId);
        // Portal clicks go to the portal's start position.
        Vector3 destination = new Vector3(portal.StartXPosition, portal.StartYPosition, portal.StartZPosition);
        StartAutoMove(GetContinentSceneName(portal.ContinentId), destination);
    }

    /// <summary>
    /// Passes a sound key straight to the PlaySound delegate, so UI events can trigger sounds
    /// without a direct reference to the owner.
    /// </summary>
    public void OnPlaySound(string sSnd)
    {
        PlaySound(sSnd);
    }

    private string GetContinentSceneName(int continentId)
    {
        // Returns "Town" for 0. For any other value the name is built from
        // m_continent.ContinentId, so with m_continent id 4 the result is "Region_04" whatever
        // argument was passed.
        return continentId == 0 ? "Town" : "Region_" + m_continent.ContinentId.ToString("00");
    }

    /// <summary>
    /// Splits on '_' and parses the second part only when there are exactly two parts, so
    /// "Region_07" gives 7. "Town", names with extra underscores and unparsable suffixes all give
    /// 0, because TryParse writes 0 on failure.
    /// </summary>
    private int GetContinentId(string sSceneName)
    {
        int nContinentId = 0;
        string [] snList = sSceneName.Split('_');            
        if (snList.Length == 2)
        {
            int.TryParse(snList[1], out nContinentId);
        }
        return nContinentId;
    }

    /// <summary>
    /// Updates a party member's icon only while a map view exists; calls made while the continent
    /// tab is showing are dropped.
    /// </summary>
    public void UpdatePartyMemberPosition(int nAccountHeroId, Vector3 position)
    {
        if(m_mapView != null)
        {
            m_mapView.UpdatePartyMemberIcon(nAccountHeroId, position);
        }
    }
}
