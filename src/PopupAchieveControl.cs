/*
 * Runs an achievement popup with three tabbed pages: progress toward the next achievement, a
 * catalogue of achievement categories and their missions, and a trophy enhancement page. Awake
 * caches the background and tab transforms, narrows the achievement data to the selected
 * character, labels and wires the tabs, then turns the first tab on so OnValueChangedMenuToggle
 * shows it. The first visit to a page builds its two display prefabs from the "gui_achievement"
 * bundle through InstantiateMenu; later visits only show or hide them. Every value is read from
 * Config.instance, mainly SelectedPlayCharacter. Claims go out through SendAcquireAchieveEvent and
 * enchants through GameUI, and UpdateAcquireAchieve and NextTrophyActivate are the public refresh
 * points that follow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Expects to sit on an object with a "PopupBackground" child holding a "Toggles" child with
/// Toggle0 to Toggle2, and needs active scene objects named "Canvas" and "GameUI", which Awake
/// looks up by name.
/// </summary>
public class PopupAchieveControl : MonoBehaviour
{
	private Transform 			m_trnfCanvas;
	private Transform 			m_trnfBg;
	private Transform 			m_trnfToggle;
	/// <summary>
	/// This field and the five below hold the roots of display prefabs Display0 to Display5, in
	/// that order, created by InstantiateDisplay; each stays null until its tab is first opened,
	/// and OnValueChangedMenuToggle tests for null to choose between building a page and just
	/// showing it again.
	/// </summary>
	private Transform 			m_trnfCurrentAchieve;
	private Transform 			m_trnfAchieveList;
	private Transform 			m_trnfTotalAchieveMain;
	private Transform 			m_trnfTotalAchieveSub;
	private Transform 			m_trnfAchieveTrophyMain;
	private	Transform 			m_trnfAchieveTrophySub;
	
	private GameUI              m_GameUI;
	
	/// <summary>
	/// Parent for the rows InstantiateAchieveProps creates; InstantiateAchieveTitleList points it
	/// at the current title row's "List" child just before creating that row's props, so props must
	/// be created right after that assignment.
	/// </summary>
	private Transform           m_trnfMainAchieveParent;	
	
	/// <summary>
	/// Achievements of the selected character only, filtered once in InitParameter;
	/// InstantiateAchieveTitleList looks them up by ids 1 to Count, so those ids must all be
	/// present.
	/// </summary>
	private	List<Achieve>		m_lAchieveList;
	/// <summary>
	/// Id of the achievement that can be claimed next, set to the character's AchieveId plus one in
	/// both InitParameter and UpdateAcquireAchieve; a value of 1 means nothing has been claimed
	/// yet, which UpdateCurrentAchieve uses to hide the current title.
	/// </summary>
	private int 				m_nNextAchieveId;
	
	//	업적 부가효과 타입
	enum UserAchieveType {
		/// <summary>
		/// The numbers matter: InstantiateAchieveMission casts an entry's integer Type straight to
		/// this enum, so each value must match the data's type codes.
		/// </summary>
		NONE = 0,
		MONSTER_KILL = 1,
		TOTAL_LEVEL = 2,
		TRADITION = 3,
		SKILL_LEVEL = 4,
		LOGIN_COUNT = 5,
		ACC_LOGIN_COUNT = 6,
		WEALTH = 7,
		BOSSMONSTER_KILL  = 8,
		DIFF1_CLEAR = 9,
		DIFF2_CLEAR = 10,
		DIFF3_CLEAR = 11,
		COMPOSE = 12,
		TRANSCEND = 13,
		FAME = 14,
		ENCHANT = 15
	}
	
	/// <summary>
	/// Index of the visible tab (0 current, 1 total, 2 trophy), or -1 before any is chosen;
	/// OnValueChangedMenuToggle ignores a toggle whose index equals this, so re-selecting the
	/// visible tab does nothing.
	/// </summary>
	private int 				m_nMenu;
	/// <summary>
	/// Index of the selected category in the total-achievement list, -1 until one is picked; the
	/// category listener compares against it so the same category firing again does not rebuild the
	/// mission list.
	/// </summary>
	private int 				m_nMissionIdx;
	
	/// <summary>
	/// Handle of the running EnchantProgress coroutine so a newer one, or NextTrophyActivate, can
	/// stop it first; set back to null whenever it is stopped here.
	/// </summary>
	private Coroutine			EnchantProgressCoroutine;	
	
	// 업적 획득 요청 이벤트
	public delegate void	SendAcquireAchieveDelegate();
	/// <summary>
	/// Raised by SendAcquireAchieve without arguments or a null check, so a subscriber must be
	/// attached before the claim button is used and must read the new state from Config itself.
	/// </summary>
	public event 			SendAcquireAchieveDelegate SendAcquireAchieveEvent;
	
	/// <summary>
	/// The order of steps matters: m_trnfBg and m_trnfToggle must be found before the init calls
	/// use them, and InitParameter must set m_nMenu to -1 before Toggle0 is turned on, because
	/// OnValueChangedMenuToggle only builds a page whose index differs from m_nMenu.
	/// </summary>
	void Awake() {
		m_trnfCanvas 		= GameObject.Find("Canvas").transform;
		m_GameUI 			= GameObject.Find("GameUI").GetComponent<GameUI>();
		
		// transform.Find searches the children of this popup object by relative path, unlike the
		// scene-wide GameObject.Find calls above.
		m_trnfBg 			= transform.Find( "PopupBackground" );
		m_trnfToggle 		= m_trnfBg.Find("Toggles");
		
		// InitParameter runs first because InitButton and the first page build read the filtered
		// list and the reset menu state it sets.
		InitParameter();
		InitString();
		InitButton();
		
		//	유저 기본 정보 초기화
		UpdateUserWealth();
		
		//	현재업적 페이지 출력
		m_trnfToggle.Find("Toggle0").GetComponent<Toggle>().isOn = true;
	}
	
	void InitString()
	{
		// Each label comes from the Config.instance.Dic localisation table by key;
		// OnValueChangedMenuToggle later rewrites the three tab labels with colour tags around the
		// same keys.
		m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text 			= Config.instance.Dic["A13_NAME_001"];
		
		m_trnfToggle.Find("Toggle0/Label").GetComponent<Text>().text 		= Config.instance.Dic["A13_BTN_001"];
		m_trnfToggle.Find("Toggle1/Label").GetComponent<Text>().text 		= Config.instance.Dic["A13_BTN_002"];
		m_trnfToggle.Find("Toggle2/Label").GetComponent<Text>().text 		= Config.instance.Dic["A13_TXT_051"];
	}
	
	//	변수 데이터 초기화
	void InitParameter()
	{
		// Achieve -> 캐릭터 업적
		m_lAchieveList 	= Config.instance.AchieveList.FindAll(a => a.CharacterId == Config.instance.SelectedPlayCharacter.CharacterId);
		
		// AchieveId is treated as the last claimed achievement (0 when none), so the next
		// claimable id is one more: AchieveId 4 gives 5.
		m_nNextAchieveId 	= Config.instance.SelectedPlayCharacter.AchieveId + 1;
		m_nMenu				= -1;
		
		m_nMissionIdx		= -1;
		
		m_trnfMainAchieveParent	= null;
	}
	
	//	버튼 명령(리스너) 등록
	void InitButton()
	{
		// Each listener ignores the bool it receives and passes its own toggle, so
		// OnValueChangedMenuToggle reads isOn and parses the page index from the toggle's name;
		// the listener fires both when a tab turns on and when it turns off.
		m_trnfToggle.Find("Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(( value ) => {		OnValueChangedMenuToggle( m_trnfToggle.Find("Toggle0").GetComponent<Toggle>() );		});
		m_trnfToggle.Find("Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(( value ) => {		OnValueChangedMenuToggle( m_trnfToggle.Find("Toggle1").GetComponent<Toggle>() );		});
		m_trnfToggle.Find("Toggle2").GetComponent<Toggle>().onValueChanged.AddListener(( value ) => {		OnValueChangedMenuToggle( m_trnfToggle.Find("Toggle2").GetComponent<Toggle>() );		});
		
		// The current trophy is the one in the last entry of ActivateAchieveTrophy, taken as the
		// most recently unlocked; with no active entries it falls back to trophy 1.
		AchieveTrophy currentTrophy = null;
		
		if(Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy == null || Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count <= 0){
			currentTrophy = Config.instance.AchieveTrophyList.Find( a => a.TrophyId == 1 );
		}else{
			currentTrophy = Config.instance.AchieveTrophyList.Find( a => a.TrophyId == Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[(Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count - 1)].AchieveTrophyId);
		}
		
		// The trophy tab's notice mark shows only when all three hold: the character has reached
		// the current trophy's RequiredAchieveId, free enchants remain (for example 3 free against
		// 1 used), and CompleteAchieveTrophyId is still below the number of trophies.
		if( currentTrophy.RequiredAchieveId <= Config.instance.SelectedPlayCharacter.AchieveId && Config.instance.GameConfig.AchieveTrophyFreeEnchantCount > Config.instance.SelectedPlayCharacter.TotalEnchantCountAchieveTrophy && Config.instance.SelectedPlayCharacter.CompleteAchieveTrophyId < Config.instance.AchieveTrophyList.Count ){
			m_trnfToggle.Find("Toggle2/ContentsNoticeMark").gameObject.SetActive(true);	
		} else {
			m_trnfToggle.Find("Toggle2/ContentsNoticeMark").gameObject.SetActive(false);	
		}
		
		// The trophy tab stays locked until AchieveId reaches trophy 1's RequiredAchieveId;
		// UpdateAcquireAchieve turns it back on once a later claim crosses that threshold.
		if (Config.instance.SelectedPlayCharacter.AchieveId < Config.instance.AchieveTrophyList.Find( a => a.TrophyId == 1 ).RequiredAchieveId){
			m_trnfToggle.Find("Toggle2").GetComponent<Toggle>().interactable = false;	
		}else{
			m_trnfToggle.Find("Toggle2").GetComponent<Toggle>().interactable = true;	
		}
	}
	
	//	현재업적 추가화면 초기화
	void InitCurrentAchieve()
	{
		// Runs once per Display0 build, from InstantiateMenu after InstantiateDisplay(0) has set
		// m_trnfCurrentAchieve; the claim listener is added without removing earlier ones, so it
		// must not run twice on the same instance.
		m_trnfCurrentAchieve.Find("Button/Text").GetComponent<Text>().text 				= Config.instance.Dic["A13_BTN_003"];
		
		m_trnfCurrentAchieve.Find("ImageLeft/TextTitle").GetComponent<Text>().text 		= Config.instance.Dic["A13_TXT_001"];
		m_trnfCurrentAchieve.Find("ImageGauge/Text").GetComponent<Text>().text 			= Config.instance.Dic["A13_TXT_010"];
		m_trnfCurrentAchieve.Find("ImageCenter/TextTitle").GetComponent<Text>().text 	= Config.instance.Dic["A13_TXT_008"];
		
		// The button leads to GainAchievement, which checks points locally before raising the
		// claim event.
		m_trnfCurrentAchieve.Find("Button").GetComponent<Button>().onClick.AddListener(() => {
			GainAchievement();
		});
	}
	
	//	부가효과 타입별 유저 데이터 정보 호출
	long GetSubAchieveValueByType(UserAchieveType type) {
		// Returns the character's current progress for a mission type, used by
		// InstantiateAchieveMission as the gauge numerator for unfinished missions; NONE, ENCHANT
		// and any value outside the listed cases leave it at 0.
		long value = 0;
		
		switch(type) {
			//몬스터 처치
			case UserAchieveType.MONSTER_KILL:		
				value = Config.instance.SelectedPlayCharacter.MonsterKillCount;	
				break;
			//레벨
			case UserAchieveType.TOTAL_LEVEL:		
				value = Config.instance.SelectedPlayCharacter.TotalLevel;		
				break;
			//전통
			case UserAchieveType.TRADITION:			
				value = Config.instance.SelectedPlayCharacter.Tradition;		
				break;
			//스킬레벨 = 전직을 기준으로 보유스킬 레벨의 합을  증명 (레벨 1 캐릭터는 스킬1만 계산)
			case UserAchieveType.SKILL_LEVEL:		
				// Sums the Level of each skill whose RequiredHeroLevel is at or below TotalLevel:
				// skills needing levels 1 and 30 at levels 5 and 2, with TotalLevel 10, give 5.
				foreach( AccountHeroSkill skill in Config.instance.SelectedPlayCharacter.AccountHeroSkillList ) {
					if( skill.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel  ) {
						value += skill.Level;
					}
				}
				break;
			//로그인횟수
			case UserAchieveType.LOGIN_COUNT:		
				value = Config.instance.SelectedPlayCharacter.ConLoginCount;	
				break;
			//계정로그인횟수
			case UserAchieveType.ACC_LOGIN_COUNT:	
				value = Config.instance.SelectedPlayCharacter.AccLoginCount;	
				break;
			//부
			case UserAchieveType.WEALTH:			
				// Wealth is carried gold plus warehouse gold, accumulated in a long.
				value += Config.instance.SelectedPlayCharacter.Gold;
				value += Config.instance.SelectedPlayCharacter.WarehouseGold;
				break;
			//보스몬스터 처치
			case UserAchieveType.BOSSMONSTER_KILL:	
				value = Config.instance.SelectedPlayCharacter.BossMonsterKillCount;		
				break;
			//일반난이도 클리어
			case UserAchieveType.DIFF1_CLEAR:		
				value = Config.instance.SelectedPlayCharacter.Difficulty1DungeonClearCount;		
				break;
			//상급난이도 클리어
			case UserAchieveType.DIFF2_CLEAR:		
				value = Config.instance.SelectedPlayCharacter.Difficulty2DungeonClearCount;		
				break;
			//지옥난이도 클리어
			case UserAchieveType.DIFF3_CLEAR:		
				value = Config.instance.SelectedPlayCharacter.Difficulty3DungeonClearCount;		
				break;
			//합성 
			case UserAchieveType.COMPOSE:			
				value = Config.instance.SelectedPlayCharacter.ComposeSuccessCount;				
				break;
			//초월
			case UserAchieveType.TRANSCEND:			
				value = Config.instance.SelectedPlayCharacter.TranscendSuccessCount;			
				break;
			//명성
			case UserAchieveType.FAME:				
				value = Config.instance.SelectedPlayCharacter.FamePoint;						
				break;
			//없음
			case UserAchieveType.NONE:				
				value = 0;																		
				break;
			//강화
			case UserAchieveType.ENCHANT:			
				// ENCHANT always reports 0 here, so an unfinished enchant mission shows 0 progress
				// and an empty gauge.
				value = 0;																		
				break;	
		}	
		
		return value;
	}
	
	/// <summary>
	/// Returns the start (IsStart true) or end colour of a title gradient chosen from an
	/// achievement id; callers pass the same id twice to get both ends. A case index that matches
	/// nothing, as a negative id would give, leaves the default all-zero Color32.
	/// </summary>
	Color32 ChangeTextColor(int idx, bool IsStart) {
		Color32 value = 	new Color32();
			
		// Ids below 19 cycle through five colour pairs by id mod 5: id 7 gives 7 % 5 = 2 and takes
		// case 2, id 15 gives 0 and takes case 0.
		if(idx<19){
			idx %= 5;
			switch(idx) {
				case 0: {
					if(IsStart)  value = new Color32(255, 217, 66, 255);
					else	   	 value = new Color32(255, 108, 0, 255);
					break;
				}
				case 1: {
					if(IsStart)  value = new Color32(255, 255, 255, 255);
					else	   	 value = new Color32(202, 198, 198, 255);
					break;
				}
				case 2: {
					if(IsStart)  value = new Color32(237, 255, 42, 255);
					else	   	 value = new Color32(116, 229, 33, 255);
					break;
				}
				case 3: {
					if(IsStart)  value = new Color32(169, 241, 238, 255);
					else	   	 value = new Color32(15, 213, 255, 255);
					break;
				}
				case 4: {
					if(IsStart)  value = new Color32(253, 219, 255, 255);
					else	   	 value = new Color32(246, 0, 255, 255);
					break;
				}
			}
		}else{
			// From id 19 the index is shifted by 18 and uses a differently ordered table: id 19
			// gives (19 - 18) % 5 = 1, id 23 gives 0, id 20 gives 2.
			idx = (idx - 18) % 5;
			switch(idx) {
				case 0: {
					if(IsStart)  value = new Color32(253, 219, 255, 255);
					else	   	 value = new Color32(246, 0, 255, 255);
					break;
				}
				case 1: {
					if(IsStart)  value = new Color32(255, 252, 5, 255);
					else	   	 value = new Color32(255, 174, 0,255);
					break;
				}
				case 2: {
					if(IsStart)  value = new Color32(237, 255, 42, 255);
					else	   	 value = new Color32(116, 229, 33, 255);
					break;
				}
				case 3: {
					if(IsStart)  value = new Color32(169, 241, 238, 255);
					else	   	 value = new Color32(15, 213, 255, 255);
					break;
				}
				case 4: {
					if(IsStart)  value = new Color32(255, 217, 66, 255);
					else	   	 value = new Color32(255, 108, 0, 255);
					break;
				}
			}
		}
		return value;
	}
	
	//	업적획득 메소드
	void GainAchievement() {	
		// Find returns null once every achievement is claimed; this is only reached through the
		// claim button, which UpdateCurrentAchieve hides once m_nNextAchieveId passes the list
		// count.
		Achieve nextAchievement = m_lAchieveList.Find( a => a.AchieveId == m_nNextAchieveId );
		//	업적 포인트 체크
		if( Config.instance.SelectedPlayCharacter.AchievePoint >= nextAchievement.Point && nextAchievement.AchieveId <= m_lAchieveList.Count  ) {
			m_GameUI.DisplayToastMessage( Config.instance.Dic["A13_TXT_042"], 0, ToastPosition.Center );
			SendAcquireAchieve();
			return;
		} else {
			m_GameUI.DisplayToastMessage( Config.instance.Dic["A13_TXT_041"], 0, ToastPosition.Center );
			return;
		}
	}
	
	//	업적 획득 조건 체크
	bool CheckAcquirableAchieve() {
		//	업적에 등록되어있는지 확인
		Achieve finalAchievement = m_lAchieveList.Find( achieve => achieve.AchieveId == Config.instance.SelectedPlayCharacter.AchieveId );

		
		//	획득한 업적이 없으면 => 전체 돌아서 확인
		if( finalAchievement == null ) {
			// With no achievement matching AchieveId (for example AchieveId 0), every entry is
			// scanned and any one whose Point is within the character's points counts: with 500
			// points and costs 100, 300 and 800, the first entry already returns true.
			for( int i = 0; i < m_lAchieveList.Count; ++i  ){
				if( m_lAchieveList[ i ].Point <= Config.instance.SelectedPlayCharacter.AchievePoint ) {
					return true;
				}
			}
		
		//	획득한 업적이 있으면 다음 업적 ~ 끝 업적
		} else {
			// Otherwise only ids above the claimed one count: with AchieveId 3 and 500 points,
			// cheap ids 1 to 3 are ignored and some id of 4 or more costing at most 500 is needed.
			for( int i = 0; i < m_lAchieveList.Count; ++i  ){
				if( m_lAchieveList[ i ].Point <= Config.instance.SelectedPlayCharacter.AchievePoint && m_lAchieveList[ i ].AchieveId > finalAchievement.AchieveId ) {
					return true;
				}
			}
		}

		// Also reached for an empty list, so nothing is reported claimable when the character has
		// no achievements.
		return false;
	}
	
	//	총업적 메뉴 제목 초기화
	void InitTotalAchieve()
	{
		// Creates one category row per AchieveMaster entry under Display2's list, named
		// MainAchieve0, MainAchieve1 and so on in list order; InstantiateMenu relies on the name
		// MainAchieve0 to select the first row right after this loop.
		for( int i = 0; i < Config.instance.AchieveMasterList.Count; ++i ) {
			//	Prefab 인스턴스화
			GameObject GO_TotalAchievement 			= Instantiate( Config.instance.LoadBundleAsset< GameObject >("gui_achievement", "MainAchieve0") );	//	MainAchieve0
			RectTransform RT_TotalAchievement 		= GO_TotalAchievement.GetComponent< RectTransform >();
			// SetParent keeps the world transform, so position, scale and rotation are reset to
			// local defaults right after.
			RT_TotalAchievement.SetParent( m_trnfTotalAchieveMain.Find("Scroll View/List") );
			RT_TotalAchievement.name 				= "MainAchieve" + i;
			
			//	Prefab 초기 속성 설정
			RT_TotalAchievement.anchoredPosition3D	= new Vector3( 0, 0, 0 );
			RT_TotalAchievement.localScale 			= new Vector3( 1, 1, 1 );
			RT_TotalAchievement.localEulerAngles 	= new Vector3( 0, 0, 0 );			
			
			AchieveMaster achievemaster 			= Config.instance.AchieveMasterList[ i ];
			
			// The icon sprite name takes the master id as two digits: id 3 loads "img_ach_03".
			RT_TotalAchievement.Find("Icon").GetComponent<Image>().sprite 						= Config.instance.LoadBundleAsset< Sprite >(	"gui_achievement", "img_ach_" + achievemaster.AchieveMasterId.ToString("00") );
			
			RT_TotalAchievement.Find("Image/Text").GetComponent<Text>().text 					= achievemaster.Name;
			
			// All rows share the list's ToggleGroup, so selecting one category turns the
			// previously selected row off.
			RT_TotalAchievement.GetComponent<Toggle>().group 									= m_trnfTotalAchieveMain.Find("Scroll View/List").GetComponent<ToggleGroup>();
			
			// Copies the loop index so each listener keeps its own value; a for-loop variable is
			// shared across iterations and the lambdas would otherwise all see its final value.
			int Idx 																					= i;
			
			RT_TotalAchievement.GetComponent<Toggle>().onValueChanged.AddListener(( value ) => {	
				// Acts only when a row turns on and it differs from the current category; the off
				// event of the previous row and a repeat of the same row are ignored.
				if( value && m_nMissionIdx != Idx ) {
					m_nMissionIdx = Idx;
					//	기존 리스트 삭제
					if( m_trnfTotalAchieveSub.Find("Scroll View/List").childCount > 0 ) {
						// Destroy is deferred until after the current Update loop, so childCount
						// does not shrink while this loop runs and indexing by j reaches every old
						// row.
						for( int j = 0; j < m_trnfTotalAchieveSub.Find("Scroll View/List").childCount; ++j ) {
							Destroy( m_trnfTotalAchieveSub.Find("Scroll View/List").GetChild( j ).gameObject );
						}
					}
					
					// Stops every coroutine on this component, including a mission list still
					// being filled for the previous category and any pending EnchantProgress,
					// before starting the list for the new category.
					StopAllCoroutines();
					StartCoroutine( InstantiateAchieveMissionList( achievemaster ) );
				}	
			});	
		}
	}
	
	//	업적 미션 Instantiate
	void InstantiateAchieveMission( AccountHeroAchieveEntry myAccountHeroAchieveEntryList ) {
		//	Prefab 인스턴스화
		GameObject GO_SubAchievement 			= Instantiate( Config.instance.LoadBundleAsset< GameObject >("gui_achievement", "SubAchieve0") );	//	SubAchieve0
		// Creates one mission row under Display3's list for an entry;
		// InstantiateAchieveMissionList calls it once per frame for each entry of a category.
		RectTransform RT_SubAchievement 		= GO_SubAchievement.GetComponent< RectTransform >();
		RT_SubAchievement.SetParent( m_trnfTotalAchieveSub.Find("Scroll View/List") );
		// Row names use the entry id, so "AchieveMission" plus AchieveEntryId identifies a row
		// within the list.
		RT_SubAchievement.name 					= "AchieveMission" + myAccountHeroAchieveEntryList.AchieveEntryId;
		
		//	Prefab 초기 속성 설정
		RT_SubAchievement.anchoredPosition3D 	= new Vector3( 0, 0, 0 );
		RT_SubAchievement.localScale 			= new Vector3( 1, 1, 1 );
		RT_SubAchievement.localEulerAngles 		= new Vector3( 0, 0, 0 );
		
		//	달성 여부 스트링 셋팅
		RT_SubAchievement.Find("ImageClear/Text").GetComponent<Text>().text		= Config.instance.Dic["A13_TXT_043"];
		RT_SubAchievement.Find("ImageNotYet/Text").GetComponent<Text>().text	= Config.instance.Dic["A13_TXT_044"];
		
		// Only descriptions holding a "{0}" placeholder are formatted, with the entry's Value
		// given group separators ("n0"): 10000 becomes "10,000" in a culture that uses commas.
		if( myAccountHeroAchieveEntryList.Description.Contains("{0}") ) {
			RT_SubAchievement.Find("Text").GetComponent<Text>().text			= string.Format( myAccountHeroAchieveEntryList.Description, myAccountHeroAchieveEntryList.Value.ToString("n0") );
		} else {
			RT_SubAchievement.Find("Text").GetComponent<Text>().text			= myAccountHeroAchieveEntryList.Description;
		}
		
		RT_SubAchievement.Find("ImageTitle/Text").GetComponent<Text>().text		= myAccountHeroAchieveEntryList.Title;
		
		RT_SubAchievement.Find("ImageDia/Text").GetComponent<Text>().text		= myAccountHeroAchieveEntryList.OwnDia.ToString("n0");
		RT_SubAchievement.Find("ImageMedal/Text").GetComponent<Text>().text		= myAccountHeroAchieveEntryList.AchievePoint.ToString("n0");
		
		//	업적 달성 유무
		if( myAccountHeroAchieveEntryList.Completed == true ) {			
			// A completed entry shows Count over Count and a full gauge, whatever the character's
			// current value for that type.
			RT_SubAchievement.Find("ImageGauge/Text").GetComponent<Text>().text	= string.Format( Config.instance.Dic["A13_TXT_045"], myAccountHeroAchieveEntryList.Count.ToString("n0"), myAccountHeroAchieveEntryList.Count.ToString("n0") );
			RT_SubAchievement.Find("ImageGauge/Image").GetComponent<Image>().fillAmount = 1.0f;

			//	업적 완료 마크 처리
			RT_SubAchievement.Find("ImageClear").gameObject.SetActive(true);
			RT_SubAchievement.Find("ImageNotYet").gameObject.SetActive(false);
		} else {
			//	달성하지 못했을때
			//	서브업적별 유저가 달성한 %를 알아냄
			long value = GetSubAchieveValueByType( (UserAchieveType)myAccountHeroAchieveEntryList.Type );
			// An unfinished mission shows live progress from GetSubAchieveValueByType: a kill
			// mission with Count 1000 and 250 kills reads 250 over 1,000 in the A13_TXT_045
			// format.
			RT_SubAchievement.Find("ImageGauge/Text").GetComponent<Text>().text						= string.Format( Config.instance.Dic["A13_TXT_045"], value.ToString("n0"), myAccountHeroAchieveEntryList.Count.ToString("n0") );
			// Continuing that example the gauge fills 0.25; Image.fillAmount is clamped to 0..1,
			// so a value already above Count shows a full gauge.
			RT_SubAchievement.Find("ImageGauge/Image").GetComponent<Image>().fillAmount			= ((float)value / (float)myAccountHeroAchieveEntryList.Count);
			
			//	업적 완료 마크 없앰
			RT_SubAchievement.Find("ImageClear").gameObject.SetActive(false);
			RT_SubAchievement.Find("ImageNotYet").gameObject.SetActive(true);
		}
	}
	
	
	//	업적 이름 리스트 삽입
	void InstantiateAchieveTitleList() {
		// Builds one title row per character achievement under Display1's list, ordered by id
		// rather than by list position.
		for( int i = 0; i < m_lAchieveList.Count; ++i ) {
			//	Prefab 인스턴스화
			GameObject GO_AchieveTitle 			= Instantiate( Config.instance.LoadBundleAsset< GameObject >("gui_achievement", "Achieve0") );
			RectTransform RT_AchieveTitle 		= GO_AchieveTitle.GetComponent< RectTransform >();
			RT_AchieveTitle.SetParent( m_trnfAchieveList.Find("Scroll View/List") );
			
			//	Prefab 초기 속성 설정
			RT_AchieveTitle.anchoredPosition3D	= new Vector3( 0, 0, 0 );
			RT_AchieveTitle.localScale 			= new Vector3( 1, 1, 1 );
			RT_AchieveTitle.localEulerAngles 	= new Vector3( 0, 0, 0 );
			
			// Row i shows the achievement with id i + 1, so with 12 achievements the rows are ids
			// 1 to 12 even if the list is stored in another order.
			Achieve achieve 					= m_lAchieveList.Find( a => a.AchieveId == ( i + 1 ) );
			RT_AchieveTitle.name				= "Achieve" + achieve.AchieveId;
			
			//	아이콘
			if(achieve.AchieveId > 5){
				RT_AchieveTitle.Find("ImageTitle/Icon0").gameObject.SetActive(true);
				RT_AchieveTitle.Find("ImageTitle/Icon1").gameObject.SetActive(true);
				RT_AchieveTitle.Find("ImageTitle/Icon0").GetComponent<Image>().sprite		= Config.instance.LoadBundleAsset< Sprite >("gui_achievement", "ico_achpatten_" + achieve.AchieveId.ToString("00") );
				RT_AchieveTitle.Find("ImageTitle/Icon1").GetComponent<Image>().sprite		= Config.instance.LoadBundleAsset< Sprite >("gui_achievement", "ico_achpatten_" + achieve.AchieveId.ToString("00") );
			}else {
				RT_AchieveTitle.Find("ImageTitle/Icon0").gameObject.SetActive(false);
				RT_AchieveTitle.Find("ImageTitle/Icon1").gameObject.SetActive(false);
			}

			RT_AchieveTitle.Find("ImageTitle/TextValue").GetComponent<Text>().text			= achieve.Title; 
			// The title gradient takes both ends from ChangeTextColor with the same id, so a row
			// matches the colours UpdateCurrentAchieve gives the same achievement.
			RT_AchieveTitle.Find("ImageTitle/TextValue").GetComponent<Gradient>().StartColor = ChangeTextColor(achieve.AchieveId, true );
			RT_AchieveTitle.Find("ImageTitle/TextValue").GetComponent<Gradient>().EndColor   = ChangeTextColor(achieve.AchieveId, false);

			//	props
			m_trnfMainAchieveParent = RT_AchieveTitle.Find("List");
			for( int j = 0; j < achieve.AchieveBuffList.Count; ++j ) {
				InstantiateAchieveProps( achieve.AchieveBuffList[j].Name, achieve.AchieveBuffList[j].Value, achieve.AchieveBuffList[j].AttrId);
			}
			
			//	if no achievement -> make them gray
			if( achieve.AchieveId > Config.instance.SelectedPlayCharacter.AchieveId ) {
				RT_AchieveTitle.Find("Locked").gameObject.SetActive(true);
			}
			
			// Notice marks start hidden on every row; UpdateCurrentAchieve turns one on for the
			// next id when CheckAcquirableAchieve finds something claimable.
			RT_AchieveTitle.Find("ContentsNoticeMark").gameObject.SetActive(false);
		}
	}
	
	//	업적 부가효과 Instantiate
	void InstantiateAchieveProps( string name, float value, int attrid ) {
		//	Prefab 인스턴스화
		GameObject GO_AchieveProps 			= Instantiate( Config.instance.LoadBundleAsset< GameObject >("gui_achievement", "Props") );
		// Adds one name/value row for an achievement buff under m_trnfMainAchieveParent, which the
		// caller must set first.
		RectTransform RT_AchieveProps 		= GO_AchieveProps.GetComponent< RectTransform >();
		RT_AchieveProps.SetParent( m_trnfMainAchieveParent );
			
		//	Prefab 초기 속성 설정
		RT_AchieveProps.anchoredPosition3D 	= new Vector3( 0, 0, 0 );
		RT_AchieveProps.localScale 			= new Vector3( 1, 1, 1 );
		RT_AchieveProps.localEulerAngles 	= new Vector3( 0, 0, 0 );
		
		RT_AchieveProps.Find("Name").GetComponent<Text>().text = name;
		
		// Config.instance.FormatAttributeValue turns the raw value into display text according to
		// the attribute id.
		RT_AchieveProps.Find("Value").GetComponent<Text>().text = Config.instance.FormatAttributeValue( attrid, value );
	}
	
	//	Display 출력
	void InstantiateMenu() {
		Debug.Log("InstantiateMenu : " + m_nMenu);
		// Builds the page chosen in m_nMenu the first time it is opened; each case creates its two
		// displays first because the init calls after them look up children under the new
		// transforms.
		switch( m_nMenu ) {
			case 0:	//	현재 업적
				InstantiateDisplay( 0 );
				InstantiateDisplay( 1 );
				
				//	업적 제목 리스트 초기화
				InitCurrentAchieve();
				// The title rows must exist before UpdateCurrentAchieve, which looks them up by
				// name to set check marks, locks and notice marks.
				InstantiateAchieveTitleList();
				//	업적 데이터
				UpdateCurrentAchieve();
				
				break;
			case 1:	//	총 업적
				InstantiateDisplay( 2 );
				InstantiateDisplay( 3 );
				// Once the category rows exist, turning MainAchieve0 on fires its listener, which
				// fills Display3 with the first category's missions.
				InitTotalAchieve();

				//	업적 제일 첫번째 강제 한번 클릭
				m_trnfTotalAchieveMain.Find("Scroll View/List/MainAchieve0").GetComponent<Toggle>().isOn = true;
				
				break;
			case 2:	//	업적 트로피
				InstantiateDisplay( 4 );
				InstantiateDisplay( 5 );
				// InitTrophButton must come first, since InitTrophyDisplay turns a trophy toggle
				// on and relies on that toggle's listener to draw Display5.
				InitTrophButton();
				InitTrophyDisplay();
				break;
		}
		//	유저 정보는 제일 위로 올림
		m_trnfBg.Find("ImageUserInfo").SetAsLastSibling();	
	}
	
	/// <summary>
	/// Sets the labels and button listeners of Display4 and Display5, then turns on the toggle of
	/// the trophy in the last ActivateAchieveTrophy entry, or TrophyImage1 when there is none, so
	/// its listener draws the detail panel.
	/// </summary>
	public void InitTrophyDisplay(){
		
		// 트로피 표시판에 추가 효과 버튼과 리스너를 등록한다.
		m_trnfBg.Find("Display4/Button/Text").GetComponent<Text>().text   		 = Config.instance.Dic["A13_TXT_055"];
		// RemoveAllListeners before AddListener leaves a single handler if this method runs again
		// on the same buttons.
		m_trnfBg.Find("Display4/Button").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfBg.Find("Display4/Button").GetComponent<Button>().onClick.AddListener(() => {
			OpenAdditionalBuffPopup(true);
		});
			
		// 트로피 Enchant Button에 text를 추가하고 리스너를 등록한다.
		m_trnfBg.Find("Display5/ResourceTitle/Text").GetComponent<Text>().text   		= Config.instance.Dic["A13_TXT_052"];
		m_trnfBg.Find("Display5/EnchantButton/Text").GetComponent<Text>().text  		= Config.instance.Dic["A13_TXT_054"];
		m_trnfBg.Find("Display5/EnchantButton").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfBg.Find("Display5/EnchantButton").GetComponent<Button>().onClick.AddListener(() => {
			SendAchieveTrophyEnchant();
		});
		
		ActivateAchieveTrophy currentAchieveTrophy = null;
		
		int changedTrophyId 					= 0;
		int changedSwitchId						= 0;
		int changedEntryId 						= 0;
		int currentTrophyId						= 0;
		
		// ActivateAchieveTrophy must not be null here, since its Count is read without the null
		// test InitButton uses.
		if(Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count > 0){
			// Despite its name this holds a list position, the last entry's index, and the trophy
			// id is read from that entry.
			currentTrophyId = Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count-1;	
			changedTrophyId = Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[currentTrophyId].AchieveTrophyId;
			changedSwitchId = Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[currentTrophyId].AchieveTrophySwitchId;
			changedEntryId = Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[currentTrophyId].AchieveTrophySwitchEntryId;
			currentAchieveTrophy = Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Find( a => a.AchieveTrophyId == Config.instance.SelectedPlayCharacter.CompleteAchieveTrophyId);
			// The toggle name uses the trophy id, so an active trophy 3 turns on "TrophyImage3"
			// and its listener redraws Display5 for it.
			m_trnfBg.Find("Display4/Toggle/TrophyImage"+changedTrophyId).GetComponent<Toggle>().isOn = true;
		}else{
			m_trnfBg.Find("Display4/Toggle/TrophyImage1").GetComponent<Toggle>().isOn = true;
		}
	}
	
	/// <summary>
	/// Opens or closes the additional-buff panel in Display4; when opening, it lists the buffs of
	/// the highest completed trophy and then those of the next trophy. Rows are reused by name
	/// (TextCurrentAdditionalOption0, TextNextAdditionalOption0 and so on) and only instantiated
	/// from the bundle when missing.
	/// </summary>
	void OpenAdditionalBuffPopup(bool bOpen)
	{
		//부가효과 보기 팝업을 열고 닫는다.
		m_trnfBg.Find("Display4/BackgroundAdditionalBuff").gameObject.SetActive(bOpen);
		
		//버튼 문구 변경
		m_trnfBg.Find("Display4/Button/Text").GetComponent<Text>().text	= Config.instance.Dic["A13_TXT_055"];
		
		//부가효과 보기 팝업의 닫기 버튼 리스너 등록
		m_trnfBg.Find("Display4/BackgroundAdditionalBuff/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		// The close button calls back with false, which hides the panel and only resets its
		// labels.
		m_trnfBg.Find("Display4/BackgroundAdditionalBuff/ButtonClose").GetComponent<Button>().onClick.AddListener(() => {
			OpenAdditionalBuffPopup(false);
		});
		
		//부가효과 보기 팝업의 제목 문구를 변경한다.
		m_trnfBg.Find("Display4/BackgroundAdditionalBuff/ListTitle/TextTitle").GetComponent<Text>().text			 = Config.instance.Dic["A13_TXT_055"];
		m_trnfBg.Find("Display4/BackgroundAdditionalBuff/ListOption/TextTitleCurrent").GetComponent<Text>().text   = Config.instance.Dic["A13_TXT_056"];
		
		// The lists are rebuilt only when opening.
		if ( bOpen == true) 
		{
			Transform additilnalOptionList = m_trnfBg.Find("Display4/BackgroundAdditionalBuff/ListOption");
			// Every child is hidden first so rows left from an earlier, longer list stay hidden;
			// the rows needed now are re-enabled below.
			for (int childIdx = 0; childIdx < additilnalOptionList.childCount; ++childIdx)
			{
				additilnalOptionList.GetChild(childIdx).gameObject.SetActive(false);
			}
			
			additilnalOptionList.Find("TextTitleCurrent").gameObject.SetActive(true);
			// Each element is moved to the end as it is processed, so the sibling order becomes
			// current title, current buffs, divider, next title, next buffs whatever order the
			// rows were created in.
			additilnalOptionList.Find("TextTitleCurrent").SetAsLastSibling();
			
			//현재 적용된 부가효과를 표시한다.
			List<AchieveTrophyBuff> achieveTrophyBuff = new List<AchieveTrophyBuff>();
			
			// CompleteAchieveTrophyId is -1 while no trophy is completed, and then the current
			// list stays empty.
			if( Config.instance.SelectedPlayCharacter.CompleteAchieveTrophyId != -1 )
			{
				achieveTrophyBuff = Config.instance.AchieveTrophyBuffList.FindAll(a => a.TrophyId == Config.instance.SelectedPlayCharacter.CompleteAchieveTrophyId );
			}
			
			// FindAll returns an empty list when nothing matches, so no current rows are shown
			// then.
			if ( achieveTrophyBuff != null)
			{
				for (int i = 0; i < achieveTrophyBuff.Count; ++i)
				{
					// Row i is looked up by name first and only created when absent, so repeated
					// openings reuse rows instead of stacking new ones.
					Transform textCurrentOption = additilnalOptionList.Find("TextCurrentAdditionalOption" + i);
					
					if(textCurrentOption == null)
					{
						GameObject GO_ButtonItem 			= Instantiate( Config.instance.LoadBundleAsset< GameObject >("gui_achievement", "TextAdditionalOption") );	
						textCurrentOption					= GO_ButtonItem.transform;
						
						//부모 설정
						textCurrentOption.SetParent( additilnalOptionList );
						textCurrentOption.name				= "TextCurrentAdditionalOption" + i;
						
						RectTransform RT_ButtonItem 		= GO_ButtonItem.GetComponent<RectTransform>();
						
						//	Prefab 초기 속성 설정
						RT_ButtonItem.anchoredPosition3D	= Vector3.zero;
						RT_ButtonItem.localScale 			= Vector3.one;
					}
					else
					{
						textCurrentOption.gameObject.SetActive(true);
					}
					
					// Each row formats A13_TXT_058 with the attribute name from AttrList and the
					// value from FormatAttributeValue; the buff's AttrId must exist in AttrList.
					textCurrentOption.GetComponent<Text>().text   = string.Format( Config.instance.Dic["A13_TXT_058"], 
																							Config.instance.AttrList.Find(id => id.AttrId == achieveTrophyBuff[i].AttrId).Name ,
																							Config.instance.FormatAttributeValue(achieveTrophyBuff[i].AttrId, achieveTrophyBuff[i].Value));
					textCurrentOption.SetAsLastSibling();
				}
			}
			
			//다음 적용될 부가효과를 표시한다.
			additilnalOptionList.Find("ImageLine").gameObject.SetActive(true);
			additilnalOptionList.Find("ImageLine").SetAsLastSibling();
			
			additilnalOptionList.Find("TextTitleNext").gameObject.SetActive(true);
			additilnalOptionList.Find("TextTitleNext").SetAsLastSibling();
			
			// The number of trophies is used as the highest trophy id; once
			// CompleteAchieveTrophyId reaches it, no next trophy is looked up and the next list
			// stays empty.
			int maximumTrophyId 						= Config.instance.AchieveTrophyList.Count;
			
			List<AchieveTrophyBuff> nextAchieveTrophyBuff = new List<AchieveTrophyBuff>();
			
			// The next trophy is 1 when none is completed, otherwise completed + 1: with trophy 2
			// completed out of 6, trophy 3's buffs are listed.
			if(Config.instance.SelectedPlayCharacter.CompleteAchieveTrophyId == -1)
			{
				nextAchieveTrophyBuff = Config.instance.AchieveTrophyBuffList.FindAll(a => a.TrophyId == 1 );
			}
			else if( Config.instance.SelectedPlayCharacter.CompleteAchieveTrophyId < maximumTrophyId )
			{
				nextAchieveTrophyBuff = Config.instance.AchieveTrophyBuffList.FindAll(a => a.TrophyId == Config.instance.SelectedPlayCharacter.CompleteAchieveTrophyId + 1 );
			}
			
			if ( nextAchieveTrophyBuff != null)
			{
				// The heading number follows the same rule, so it reads 1 with nothing completed
				// and 3 after completing trophy 2.
				if(Config.instance.SelectedPlayCharacter.CompleteAchieveTrophyId == -1)
				{
					additilnalOptionList.Find("TextTitleNext").GetComponent<Text>().text   = string.Format( Config.instance.Dic["A13_TXT_057"], 1 );
				}
				else
				{
					additilnalOptionList.Find("TextTitleNext").GetComponent<Text>().text   = string.Format( Config.instance.Dic["A13_TXT_057"], Config.instance.SelectedPlayCharacter.CompleteAchieveTrophyId+1 );
				}
							
				for (int i = 0; i < nextAchieveTrophyBuff.Count; ++i)
				{
					Transform textNextOption = additilnalOptionList.Find("TextNextAdditionalOption" + i);
					if(textNextOption == null)
					{
						GameObject GO_ButtonItem 			= Instantiate( Config.instance.LoadBundleAsset< GameObject >("gui_achievement", "TextAdditionalOption") );	
						textNextOption						= GO_ButtonItem.transform;
						
						//부모 설정
						textNextOption.SetParent( additilnalOptionList );
						textNextOption.name					= "TextNextAdditionalOption" + i;
						
						RectTransform RT_ButtonItem 		= GO_ButtonItem.GetComponent<RectTransform>();
						
						//	Prefab 초기 속성 설정
						RT_ButtonItem.anchoredPosition3D	= Vector3.zero;
						RT_ButtonItem.localScale 			= Vector3.one;
					}
					else
					{
						textNextOption.gameObject.SetActive(true);
					}
					
					textNextOption.GetComponent<Text>().text   = string.Format( Config.instance.Dic["A13_TXT_058"], 
																						Config.instance.AttrList.Find(id => id.AttrId == nextAchieveTrophyBuff[i].AttrId).Name ,
																						Config.instance.FormatAttributeValue(nextAchieveTrophyBuff[i].AttrId, nextAchieveTrophyBuff[i].Value));
					textNextOption.SetAsLastSibling();
				}
			}
			else
			{
				additilnalOptionList.Find("TextTitleNext").GetComponent<Text>().text   = string.Empty;
			}
		}
	}
	
	
	/// <summary>
	/// Validates an enchant of the trophy selected in Display4 and, when every check passes, either
	/// asks for confirmation for a paid enchant or sends it at once through GameUI. Failures show a
	/// toast, open the diamond shortage popup, or just log and return.
	/// </summary>
	public void SendAchieveTrophyEnchant(){
		
		// The EnchantAchieveTrophy command is still pending, so nothing is sent again until it clears.
		if( Config.instance.ListSendedCommands.Contains( (short)ClientCommon.ClientCommandName.EnchantAchieveTrophy ) ) {
			//	주문이 이미 보낸 상태 => 명령을 보내지 않는다.
			return;
		}
		
		// Trophy toggles are children of Display4's "Toggle" object named TrophyImage1 onward.
		Transform child 		= m_trnfBg.Find("Display4/Toggle");
		int nToggleIdx			= 0;
		bool isFinish		 	= true;

		//	토글 인덱스를 찾아냄
		for( int i = 1; i <= child.childCount; ++i ) {
			// The last toggle that is on wins, and nToggleIdx stays 0 when none is on.
			if( child.Find("TrophyImage"+i).GetComponent<Toggle>().isOn ) {
				nToggleIdx = i;					   
			}
		}
		
		// isFinish stays true only when every entry of every switch of the selected trophy has
		// IsActivate set; a single inactive entry makes it false.
		if( nToggleIdx != 0 ){
			//	설정한 트로피 강화치에 도달했는지 확인
			AchieveTrophy nextAchieveTrophy1	 = Config.instance.AchieveTrophyList.Find( a => a.TrophyId == nToggleIdx );
			for( int i = 0; i < nextAchieveTrophy1.TrophySwitchList.Count; ++i ) {
				for( int j = 0; j < nextAchieveTrophy1.TrophySwitchList[i].SwitchEntryList.Count; ++j ) {
					if( !nextAchieveTrophy1.TrophySwitchList[i].SwitchEntryList[j].IsActivate ) {
						isFinish	 		 = false;
					}
				}	
			}
		}
		
		//	유료 강화 횟수 = 현재 강화 횟수 - 최대 무료 강화 횟수 + 1
		int nTotalEnchantTrophy					= Config.instance.SelectedPlayCharacter.TotalEnchantCountAchieveTrophy - Config.instance.GameConfig.AchieveTrophyFreeEnchantCount	+ 1;
		
		
		//	유저가 강화치가 하나도 없으면 = 강화치 변화 없이 다이아만 소모 업적페이지 진입 => 0, 트로피 진입도 트로피 0 => 1
		ActivateAchieveTrophy currentAchieveTrophy 	= null;
		// Path for a character with active trophies and a selected toggle: reads the selected
		// trophy's saved switch and entry and works out which entry the next enchant targets.
		if( Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count > 0 && nToggleIdx != 0 ){
			currentAchieveTrophy 					= Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Find( a => a.AchieveTrophyId == nToggleIdx );
			int currentSwitchId 					= currentAchieveTrophy.AchieveTrophySwitchId;
			int currentEntryId 						= currentAchieveTrophy.AchieveTrophySwitchEntryId;			
		
			AchieveTrophy 		nextAchieveTrophy1 	= Config.instance.AchieveTrophyList.Find( a => a.TrophyId == nToggleIdx );
			AchieveTrophySwitch nextAchieveTrophy2	= nextAchieveTrophy1.TrophySwitchList.Find(a => a.SwitchId == currentSwitchId);
			// The switch's entry count marks its end, so an entry id equal to it means that switch
			// is finished.
			int maximumEntryId 						= nextAchieveTrophy2.SwitchEntryList.Count;
			
		
			//	만일 현재스위치의 항목 ID가 최대 Entry 보다 크면 Switch는 +1, Entry는 0인 자료를 가져옴
			if( maximumEntryId <= currentEntryId && currentSwitchId < 6 ) {
				//	다음 Switch의 첫번째 Entry데이터를 획득합니다.  (loop가 증가2 하지 않습니다.)
				nextAchieveTrophy2 					= nextAchieveTrophy1.TrophySwitchList.Find( a => a.SwitchId == currentSwitchId + 1 );	
				// Past the end of a switch the target moves to the next switch with the entry
				// reset to 0: with 10 entries, switch 2 at entry 10 becomes switch 3, and the
				// check below reads entry 1.
				currentEntryId						= 0;
			} else if( maximumEntryId <= currentEntryId && currentSwitchId == 6 ) {
				Debug.Log( "이미 트로피 강화치가 최대입니다." );
				// At the end of switch 6 there is no further target, so it returns with only a log
				// line.
				return;
			}

			//	강화하기엔 현재 강화치가 부족할 경우 체크
			if( Config.instance.SelectedPlayCharacter.AchievePoint < nextAchieveTrophy2.SwitchEntryList.Find(a => a.EntryId == currentEntryId + 1 ).RequiredAchievePoint ) {
				// The target entry (currentEntryId + 1) needs its RequiredAchievePoint;
				// achievement points are only compared here, not spent.
				m_GameUI.DisplayToastMessage( Config.instance.Dic["A13_TXT_060"], 0, ToastPosition.Center );
				return;
			}
		
			//	강화치 추가에 필요한 다이아 보유량 체크
			if( Config.instance.SelectedPlayCharacter.Dia < nTotalEnchantTrophy * Config.instance.GameConfig.AchieveTrophyEnchantDia && Config.instance.SelectedPlayCharacter.TotalEnchantCountAchieveTrophy >= Config.instance.GameConfig.AchieveTrophyFreeEnchantCount ) {
				// Paid enchants scale: with 3 free and 5 used, nTotalEnchantTrophy is 5 - 3 + 1 =
				// 3, so the price is 3 times AchieveTrophyEnchantDia; the shortage popup opens
				// only once the free enchants are used up and Dia is below that price.
				m_GameUI.OpenGetWayPopup(ShortageItem.Dia, m_GameUI.OnCloseAchievePopup);					
				return;
			}
		
		} else if( Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count == 0 ) {
			
			// With no active trophies the target is trophy 1, switch 1, entry 1, and the paid
			// price is a single AchieveTrophyEnchantDia instead of the scaled amount.
			AchieveTrophy nextAchieveTrophy1 	= Config.instance.AchieveTrophyList.Find( a => a.TrophyId ==  1);
			AchieveTrophySwitch nextAchieveTrophy2	= nextAchieveTrophy1.TrophySwitchList.Find(a => a.SwitchId == 1);
			
			//	강화하기엔 현재 강화치가 부족할 경우 체크
			if( Config.instance.SelectedPlayCharacter.AchievePoint < nextAchieveTrophy2.SwitchEntryList.Find(a => a.EntryId == 1 ).RequiredAchievePoint) {
				m_GameUI.DisplayToastMessage( Config.instance.Dic["A13_TXT_060"], 0, ToastPosition.Center );
				return;
			}
		
			//	강화치 추가에 필요한 다이아 보유량 체크
			if( Config.instance.SelectedPlayCharacter.Dia < Config.instance.GameConfig.AchieveTrophyEnchantDia && Config.instance.SelectedPlayCharacter.TotalEnchantCountAchieveTrophy >= Config.instance.GameConfig.AchieveTrophyFreeEnchantCount ) {
				// With free enchants left, the diamond check is skipped even when Dia is below the
				// price.
				m_GameUI.OpenGetWayPopup(ShortageItem.Dia, m_GameUI.OnCloseAchievePopup);					
				return;
			}
		}
		
		// The final chain runs only after the resource checks passed; the first three branches
		// return with just a log line.
		if( nToggleIdx == 0){
			Debug.Log( "트로피를 선택하여 주십시오." );
			return;
		}else if(Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Find(a => a.AchieveTrophyId == nToggleIdx + 1) != null){
			Debug.Log( "이미 트로피 강화치가 최대입니다." );
			return;
		}else if( isFinish ){
			Debug.Log( "모든 트로피가 완성되었습니다." );
			return;
		}else if(Config.instance.SelectedPlayCharacter.TotalEnchantCountAchieveTrophy >= Config.instance.GameConfig.AchieveTrophyFreeEnchantCount ) {
			// Once free enchants are used up the player must confirm with the A13_TXT_066 prompt;
			// m_GameUI.SendAchieveTrophyEnchant is handed over as the action for that prompt.
			m_GameUI.Confirm(Config.instance.Dic["A13_TXT_066"], Config.instance.Dic["A01_BTN_026"], Config.instance.Dic["A01_BTN_027"], m_GameUI.SendAchieveTrophyEnchant );
		} else {
			// While free enchants remain the request goes out directly, without a prompt.
			m_GameUI.SendAchieveTrophyEnchant();
		}		
   }
	
	//	트로피 Button 생성 및 컨트롤
	public void InitTrophButton() {
		// Hooks all six trophy toggles to OnValueChangedTrophyToggle, passing the toggle so its
		// number can be parsed from the name; listeners are added without removal, so this runs
		// once per Display4 build, from InstantiateMenu case 2.
		Transform m_trnfTrophyToggle 		= m_trnfBg.Find("Display4/Toggle");
			
		m_trnfTrophyToggle.Find("TrophyImage1").GetComponent<Toggle>().onValueChanged.AddListener(( value ) => {					OnValueChangedTrophyToggle( m_trnfTrophyToggle.Find("TrophyImage1").GetComponent<Toggle>() );				});
		m_trnfTrophyToggle.Find("TrophyImage2").GetComponent<Toggle>().onValueChanged.AddListener(( value ) => {					OnValueChangedTrophyToggle( m_trnfTrophyToggle.Find("TrophyImage2").GetComponent<Toggle>() );				});
		m_trnfTrophyToggle.Find("TrophyImage3").GetComponent<Toggle>().onValueChanged.AddListener(( value ) => {					OnValueChangedTrophyToggle( m_trnfTrophyToggle.Find("TrophyImage3").GetComponent<Toggle>() );				});
		m_trnfTrophyToggle.Find("TrophyImage4").GetComponent<Toggle>().onValueChanged.AddListener(( value ) => {					OnValueChangedTrophyToggle( m_trnfTrophyToggle.Find("TrophyImage4").GetComponent<Toggle>() );				});
		m_trnfTrophyToggle.Find("TrophyImage5").GetComponent<Toggle>().onValueChanged.AddListener(( value ) => {					OnValueChangedTrophyToggle( m_trnfTrophyToggle.Find("TrophyImage5").GetComponent<Toggle>() );				});
		m_trnfTrophyToggle.Find("TrophyImage6").GetComponent<Toggle>().onValueChanged.AddListener(( value ) => {					OnValueChangedTrophyToggle( m_trnfTrophyToggle.Find("TrophyImage6").GetComponent<Toggle>() );				});
	}
	
	//	업적 Switch On/Off	
	public void OnValueChangedTrophyToggle( Toggle toggle ) {
		// Remove(0, 11) strips the 11-character "TrophyImage" prefix, so "TrophyImage4" gives 4.
		int nSelIdx 				= int.Parse( toggle.name.Remove(0, 11) );
		
		if ( toggle.isOn == true ) {
			
			//	트로피 이미지 표준화
			m_trnfBg.Find("Display5/Panel/Trophy/TrophyImg").gameObject.SetActive(true);
			m_trnfBg.Find("Display4/Toggle/TrophyImage"+nSelIdx+"/Frame").gameObject.SetActive(true);
			
			// Trophies already completed cannot be enchanted: with CompleteAchieveTrophyId 2,
			// selecting trophy 1 or 2 disables the button and trophy 3 enables it.
			if(nSelIdx <= Config.instance.SelectedPlayCharacter.CompleteAchieveTrophyId){
				m_trnfBg.Find("Display5/EnchantButton").GetComponent<Button>().interactable = false;
			}else{
				m_trnfBg.Find("Display5/EnchantButton").GetComponent<Button>().interactable = true;	
			}
			
			// The toggle number is one-based while UpdateTrophyImage takes a zero-based trophy
			// index, hence nSelIdx - 1 below.
			ActivateAchieveTrophy achieveTrophyEnchant = Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Find(a => a.AchieveTrophyId == nSelIdx);
			
			// A trophy with no active record is drawn at its starting point, switch 1 entry 0.
			if(achieveTrophyEnchant == null){
				UpdateTrophyImage(nSelIdx-1, 1, 0);
			}else{
				UpdateTrophyImage(nSelIdx-1, achieveTrophyEnchant.AchieveTrophySwitchId, achieveTrophyEnchant.AchieveTrophySwitchEntryId);
			}
			
		} else {
			// Turning a toggle off only hides its selection frame; the panel is redrawn by
			// whichever toggle turns on.
			m_trnfBg.Find("Display4/Toggle/TrophyImage"+nSelIdx+"/Frame").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Draws the same Display5 panel as UpdateTrophyImage and also refreshes the trophy tab's
	/// notice mark. It differs in three ways: the slider is 0 only at entry 0, pricing does not
	/// reset entryId, and a finished switch starts EnchantProgress so the slider clears after a
	/// second.
	/// </summary>
	public void UpdateTrophyImageCoroutine(int num, int switchId, int entryId){
	
		// num is zero-based, so trophy 1 loads "btn_achtrophy_00".
		m_trnfBg.Find("Display5/Panel/Trophy/TrophyImg").GetComponent<Image>().sprite 						= Config.instance.LoadBundleAsset< Sprite >(	"gui_achievement", "btn_achtrophy_" + num.ToString("00") );
		
		
		// Here the notice mark depends only on free enchants remaining, without the requirement
		// and completion tests InitButton uses.
		if(Config.instance.GameConfig.AchieveTrophyFreeEnchantCount > Config.instance.SelectedPlayCharacter.TotalEnchantCountAchieveTrophy){
			m_trnfToggle.Find("Toggle2/ContentsNoticeMark").gameObject.SetActive(true);
		}else{
			m_trnfToggle.Find("Toggle2/ContentsNoticeMark").gameObject.SetActive(false);
		}
		
		Transform m_trnfTrophyToggle 		= m_trnfBg.Find("Display4/Toggle");
		Transform m_trnfDisplay				= m_trnfBg.Find("Display5/Panel");
		// Trophy holds TrophyImg beside the Switch objects, so childCount - 1 Switch markers
		// (Switch0 onward) are hidden before the active ones are lit again below.
		for(int i=0; i < (m_trnfBg.Find("Display5/Panel/Trophy").childCount - 1 ); i++){
			m_trnfDisplay.Find("Trophy/Switch"+i).gameObject.SetActive(false);	
		}
		
		int nMaximumSwitch					= 0;
		int nMaximumEntry					= 0;
		AchieveTrophy achieveTrophyTemp1 	= null;
		AchieveTrophySwitch achieveTrophyTemp2 	= null;
		
		// With no active trophies only TrophyImage1 can be unlocked, and only once AchieveId
		// reaches trophy 1's RequiredAchieveId; every other toggle is dimmed and disabled.
		if(Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count <= 0){
			
			for(int childIdx = 1; childIdx <= m_trnfTrophyToggle.childCount; childIdx++){
				// Both conditions are needed: a character below the requirement gets even
				// TrophyImage1 dimmed.
				if(Config.instance.SelectedPlayCharacter.AchieveId >= Config.instance.AchieveTrophyList.Find( a => a.TrophyId == 1).RequiredAchieveId && childIdx == 1){
					m_trnfTrophyToggle.Find("TrophyImage"+childIdx+"/dim").gameObject.SetActive(false);
					m_trnfTrophyToggle.Find("TrophyImage"+childIdx).GetComponent<Toggle>().enabled = true;
				}else{
					m_trnfTrophyToggle.Find("TrophyImage"+childIdx+"/dim").gameObject.SetActive(true);
					m_trnfTrophyToggle.Find("TrophyImage"+childIdx).GetComponent<Toggle>().enabled = false;	
				}
			}
		}else{
			
			// Toggles 1 to Count are unlocked by position, so the i-th active record is taken to
			// belong to trophy i.
			for(int childIdx = 1; childIdx <= Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count; childIdx++){
				m_trnfTrophyToggle.Find("TrophyImage"+childIdx+"/dim").gameObject.SetActive(false);
				m_trnfTrophyToggle.Find("TrophyImage"+childIdx).GetComponent<Toggle>().enabled = true;
				achieveTrophyTemp1				= Config.instance.AchieveTrophyList.Find( a => a.TrophyId == Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[childIdx-1].AchieveTrophyId);
				achieveTrophyTemp2				= achieveTrophyTemp1.TrophySwitchList.Find(a => a.SwitchId == Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[childIdx-1].AchieveTrophySwitchId);
				nMaximumSwitch					= achieveTrophyTemp1.TrophySwitchList.Count;
				nMaximumEntry					= achieveTrophyTemp2.SwitchEntryList.Count;
				
				// For the last trophy at its final switch and final entry the enchant button is
				// turned off; nothing in this loop turns it back on.
				if(Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[childIdx-1].AchieveTrophyId == Config.instance.AchieveTrophyList.Count){
					
					AchieveTrophy lastAchieveTrophyTemp1	= Config.instance.AchieveTrophyList.Find( a => a.TrophyId == Config.instance.AchieveTrophyList.Count);
					int switchIdx							= Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[childIdx-1].AchieveTrophySwitchId; 
					int entryIdx							= Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[childIdx-1].AchieveTrophySwitchEntryId; 
					AchieveTrophySwitch lastAchieveTrophyTemp2	= lastAchieveTrophyTemp1.TrophySwitchList.Find(a => a.SwitchId == switchIdx);
					if(switchIdx == lastAchieveTrophyTemp1.TrophySwitchList.Count && entryIdx == lastAchieveTrophyTemp2.SwitchEntryList.Count){
						m_trnfBg.Find("Display5/EnchantButton").GetComponent<Button>().interactable = false;	
					}
				}
			}
			
			// Toggles beyond the active count are dimmed and disabled.
			for(int childIdx = (Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count+1); childIdx <= m_trnfTrophyToggle.childCount; childIdx++){
				m_trnfTrophyToggle.Find("TrophyImage"+childIdx+"/dim").gameObject.SetActive(true);
				m_trnfTrophyToggle.Find("TrophyImage"+childIdx).GetComponent<Toggle>().enabled = false;
			}
		}
		
		
			
		// Switches of the shown trophy flagged IsActive are lit, list index i lighting "Switch" +
		// i.
		achieveTrophyTemp1				= Config.instance.AchieveTrophyList.Find( a => a.TrophyId == num+1);
		for(int childIdx = 0; childIdx < achieveTrophyTemp1.TrophySwitchList.Count; childIdx++){
			// Unlike the enchant check in SendAchieveTrophyEnchant, this reads the switch-level
			// IsActive flag, not each entry's IsActivate.
			if(achieveTrophyTemp1.TrophySwitchList[childIdx].IsActive){
				m_trnfDisplay.Find("Trophy/Switch"+childIdx).gameObject.SetActive(true);	
			}
		}
		
		if(num!=-1){
		
			/* 부가효과 패널 및 슬라이더바 UI 갱신 시작*/
			
			List<float> m_lTempOption 			= new List<float>();
			List<int> m_lTempOptionId			= new List<int>();	
				
			//변수 초기화
			nMaximumSwitch						= 0;
			nMaximumEntry						= 0;
			// The maxima are recomputed for the trophy being shown, replacing whatever the unlock
			// loop left in them.
			achieveTrophyTemp1					= Config.instance.AchieveTrophyList.Find( a => a.TrophyId == num+1);
			achieveTrophyTemp2					= achieveTrophyTemp1.TrophySwitchList.Find(a => a.SwitchId == switchId);
			nMaximumSwitch						= achieveTrophyTemp1.TrophySwitchList.Count;
			nMaximumEntry						= achieveTrophyTemp2.SwitchEntryList.Count;
			
			//버튼엔트리 프로그래스바(원)
			if(entryId == 0){
				// Entry 0 means nothing enchanted in this switch yet, so the slider and label
				// start empty.
				m_trnfDisplay.Find("Slider").gameObject.GetComponent<Slider>().value 		= 0;
				m_trnfDisplay.Find("Slider/Text").GetComponent<Text>().text							= "0%";
			}else{
				// ProgressPercentage is on a 0 to 10000 scale: 7500 sets the slider to 0.75 and
				// the label to 75%.
				m_trnfDisplay.Find("Slider").gameObject.GetComponent<Slider>().value 		= achieveTrophyTemp2.SwitchEntryList.Find(a => a.EntryId == entryId).ProgressPercentage / 10000f;
				m_trnfDisplay.Find("Slider/Text").GetComponent<Text>().text						= (achieveTrophyTemp2.SwitchEntryList.Find(a => a.EntryId == entryId).ProgressPercentage / 100).ToString() + "%";
			}
			
			//첫번째 Switch, Entry일 경우
			if(switchId == 1 && entryId == 0){
				// At the very start the panel previews entry 1: accumulated values read "0" and
				// the gain column shows entry 1's full values.
				AchieveTrophySwitchEntry achieveTrophySwitchEntry	= achieveTrophyTemp2.SwitchEntryList.Find( a => a.EntryId == 1);
				
				for(int i = 1; i <= achieveTrophySwitchEntry.SwitchEntryBuffList.Count; i++){
					m_lTempOptionId.Add(achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].AttrId);
					m_lTempOption.Add(achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].Value);
					//해당 항목 부가효과 이름 출력
					m_trnfDisplay.Find("Option/option"+i).GetComponent<Text>().text											= Config.instance.GetAttrName(achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].AttrId);
					
					//현재 누적 강화치 표시
					m_trnfDisplay.Find("Option/Image"+i+"/Text").GetComponent<Text>().text									= "0";
					
					//적용된 부가효과 표시
					m_trnfDisplay.Find("Option/Image"+i+"/EntryBuff").GetComponent<Text>().text								= Config.instance.FormatAttributeValue(m_lTempOptionId[i-1], m_lTempOption[i-1]);
					
					// The gain arrow image is hidden when a buff gains nothing at this step.
					if(m_lTempOption[i-1] == 0){
						m_trnfDisplay.Find("Option/Image"+i+"/Image").gameObject.SetActive(false);	
					}else{
						m_trnfDisplay.Find("Option/Image"+i+"/Image").gameObject.SetActive(true);
					}
				}
			//트로피의 마지막 Switch와 Switch의 마지막 Entry일 경우
			}else if(switchId == nMaximumSwitch && entryId == nMaximumEntry){
				// Fully enchanted: accumulated totals from the last entry are shown, the gain
				// column is blanked and every arrow hidden.
				AchieveTrophySwitchEntry achieveTrophySwitchEntry	= achieveTrophyTemp2.SwitchEntryList.Find( a => a.EntryId == entryId);
				
				for(int i = 1; i <= achieveTrophySwitchEntry.SwitchEntryBuffList.Count; i++){
					//해당 항목 부가효과 이름 출력
					m_trnfDisplay.Find("Option/option"+i).GetComponent<Text>().text								= Config.instance.GetAttrName(achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].AttrId);
					
					//현재 누적 강화치 표시
					m_trnfDisplay.Find("Option/Image"+i+"/Text").GetComponent<Text>().text						= Config.instance.FormatAttributeValue(
																														  achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].AttrId,
																														  achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].Value);
					//적용된 부가효과 표시
					m_trnfDisplay.Find("Option/Image"+i+"/EntryBuff").GetComponent<Text>().text					= " ";
					m_trnfDisplay.Find("Option/Image"+i+"/Image").gameObject.SetActive(false);	
				}
			}else {
				// Otherwise the current entry is compared with the next one, which is entry 1 of
				// the next switch when this switch is finished.
				AchieveTrophySwitchEntry achieveTrophySwitchEntry	= achieveTrophyTemp2.SwitchEntryList.Find( a => a.EntryId == entryId);
				AchieveTrophySwitchEntry achieveTrophySwtichEntry1;
				
				// At a switch end, achieveTrophyTemp2 is moved to the next switch so the next
				// entry's values come from there.
				if(entryId == nMaximumEntry){
					achieveTrophyTemp2					= achieveTrophyTemp1.TrophySwitchList.Find(a => a.SwitchId == switchId + 1);
					achieveTrophySwtichEntry1			= achieveTrophyTemp2.SwitchEntryList.Find( a => a.EntryId == 1);
				}else{
					achieveTrophySwtichEntry1			= achieveTrophyTemp2.SwitchEntryList.Find( a => a.EntryId == entryId + 1);
				}
				
				for(int i = 0; i < achieveTrophySwitchEntry.SwitchEntryBuffList.Count; i++){
					m_lTempOptionId.Add(achieveTrophySwitchEntry.SwitchEntryBuffList[i].AttrId);
					// Gains are matched by buff position, so both entries must list buffs in the
					// same order: a buff going from 12 to 15 shows a gain of 3, formatted for its
					// attribute.
					m_lTempOption.Add(achieveTrophySwtichEntry1.SwitchEntryBuffList[i].Value - achieveTrophySwitchEntry.SwitchEntryBuffList[i].Value);
				}
				
				for(int i = 1; i <= achieveTrophySwitchEntry.SwitchEntryBuffList.Count; i++){
					//해당 항목 부가효과 이름 출력
					m_trnfDisplay.Find("Option/option"+i).GetComponent<Text>().text											= Config.instance.GetAttrName(achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].AttrId);
					
					//현재 누적 강화치 표시
					m_trnfDisplay.Find("Option/Image"+i+"/Text").GetComponent<Text>().text									= Config.instance.FormatAttributeValue(
																														  achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].AttrId,
																														  achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].Value);											
					//적용된 부가효과 표시
					m_trnfDisplay.Find("Option/Image"+i+"/EntryBuff").GetComponent<Text>().text								= Config.instance.FormatAttributeValue(m_lTempOptionId[i-1], m_lTempOption[i-1]);											
					if(m_lTempOption[i-1] == 0){
						m_trnfDisplay.Find("Option/Image"+i+"/Image").gameObject.SetActive(false);	
					}else{
						m_trnfDisplay.Find("Option/Image"+i+"/Image").gameObject.SetActive(true);
					}
				}
			}
			
			
			/* 부가효과 패널 UI 갱신 끝*/
			
			/* 슬라이더바 UI 갱신 시작*/
			
			
			
			//일반적인 Entry일 경우
			if(entryId<=nMaximumEntry && switchId<=nMaximumSwitch){	
				// nTemp is the last finished entry of the switch being priced; at a switch end
				// pricing moves to the next switch with nTemp 0, so the required points shown are
				// entry 1's.
				int nTemp = entryId;
				if(entryId == nMaximumEntry && switchId < nMaximumSwitch ){
					achieveTrophyTemp2					= achieveTrophyTemp1.TrophySwitchList.Find(a => a.SwitchId == switchId + 1);
					nTemp								= 0;
				}
				
				// Free enchants left = free count - used: 3 free and 1 used leaves 2; a zero or
				// negative result means every further enchant is paid.
				int nFreeTotalEnchantTrophy					= Config.instance.GameConfig.AchieveTrophyFreeEnchantCount - Config.instance.SelectedPlayCharacter.TotalEnchantCountAchieveTrophy;
				int nTotalEnchantTrophy						= Config.instance.SelectedPlayCharacter.TotalEnchantCountAchieveTrophy - Config.instance.GameConfig.AchieveTrophyFreeEnchantCount	+ 1;
				
				// Nothing is left to price once the last switch's last entry is reached, so both
				// resource labels are blanked.
				if(nTemp == nMaximumEntry && switchId == nMaximumSwitch){
					m_trnfBg.Find("Display5/Resource1/Text").GetComponent<Text>().text																= " ";
					m_trnfBg.Find("Display5/Resource2/Text").GetComponent<Text>().text																= " ";					
				}else{
					m_trnfBg.Find("Display5/Resource1/Text").GetComponent<Text>().text																	= achieveTrophyTemp2.SwitchEntryList.Find( a => a.EntryId == nTemp+1).RequiredAchievePoint.ToString("n0");	
					m_trnfBg.Find("Display5/Resource2/Text").GetComponent<Text>().text																	= (nTotalEnchantTrophy*Config.instance.GameConfig.AchieveTrophyEnchantDia).ToString();																														
				}
				
				//무료 강화가 남아 있으면 사용한 무료강화 횟수 표시
				if(nFreeTotalEnchantTrophy >0){
					// While free enchants remain, the diamond price is replaced by the A13_TXT_053
					// text showing used and total free enchants, 1 and 3 in the example above.
					m_trnfBg.Find("Display5/Resource2/Text").GetComponent<Text>().text														= string.Format( Config.instance.Dic["A13_TXT_053"], Config.instance.SelectedPlayCharacter.TotalEnchantCountAchieveTrophy, Config.instance.GameConfig.AchieveTrophyFreeEnchantCount);
				}
			}
			
			
			//트로피의 마지막 스위치 엔트리가 아닐 경우
			if(entryId == nMaximumEntry && switchId != nMaximumSwitch){
				//슬라이더바의 프로그래스바 초기화
				if(EnchantProgressCoroutine != null) {
	            	// A finished switch restarts EnchantProgress: any earlier run is stopped first
	            	// so only one reset is pending.
	            	StopCoroutine(EnchantProgressCoroutine);
					EnchantProgressCoroutine = null;
				}
				// Started by method name, which StartCoroutine resolves on this component.
				EnchantProgressCoroutine = StartCoroutine ("EnchantProgress");
			}
			
			/* 슬라이더바 UI 갱신 끝*/
		}
	}
	
	/// <summary>
	/// Waits one second, then clears the Display5 slider and its label to 0% only if the slider is
	/// still exactly full, so a completed switch stays at 100% for a moment before the next one
	/// starts empty.
	/// </summary>
	IEnumerator EnchantProgress () {
		Transform m_trnfDisplay				= m_trnfBg.Find("Display5/Panel");
		yield return new WaitForSeconds(1.0f);
		// A slider changed below 1 during the wait is left alone.
		if(m_trnfDisplay.Find("Slider").gameObject.GetComponent<Slider>().value == 1){
			m_trnfDisplay.Find("Slider/Text").GetComponent<Text>().text												= "0%";
			m_trnfDisplay.Find("Slider").gameObject.GetComponent<Slider>().value 								= 0.0f;
		}
	}
	
	//	트로피 화면 갱신
	public void UpdateTrophyImage(int num, int switchId, int entryId){
		
		// Redraws Display5 for trophy num + 1 at the given switch and entry, and refreshes the
		// lock state of every trophy toggle in Display4. The steps run in order: trophy sprite,
		// switch markers, toggle locks, then buff panel, slider and enchant price.
		Debug.Log( "trophyId ::: "+(num+1).ToString()+" ::: switchId ::: "+switchId+" ::: entryId ::: "+entryId);
		// As in the method above, the sprite name uses the zero-based index, so trophy 2 loads
		// "btn_achtrophy_01".
		m_trnfBg.Find("Display5/Panel/Trophy/TrophyImg").GetComponent<Image>().sprite 						= Config.instance.LoadBundleAsset< Sprite >(	"gui_achievement", "btn_achtrophy_" + num.ToString("00") );
		
		Transform m_trnfTrophyToggle 		= m_trnfBg.Find("Display4/Toggle");
		Transform m_trnfDisplay				= m_trnfBg.Find("Display5/Panel");
		// Hides every Switch marker first, so markers lit for a previously shown trophy do not
		// carry over.
		for(int i=0; i < (m_trnfBg.Find("Display5/Panel/Trophy").childCount - 1 ); i++){
			m_trnfDisplay.Find("Trophy/Switch"+i).gameObject.SetActive(false);	
		}
		
		int nMaximumSwitch					= 0;
		int nMaximumEntry					= 0;
		AchieveTrophy achieveTrophyTemp1 	= null;
		AchieveTrophySwitch achieveTrophyTemp2 	= null;
		
		// The lock rules match UpdateTrophyImageCoroutine: with no active trophies only
		// TrophyImage1 can open, once the trophy 1 requirement is met.
		if(Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count <= 0){
			
			for(int childIdx = 1; childIdx <= m_trnfTrophyToggle.childCount; childIdx++){
				if(Config.instance.SelectedPlayCharacter.AchieveId >= Config.instance.AchieveTrophyList.Find( a => a.TrophyId == 1).RequiredAchieveId && childIdx == 1){
					m_trnfTrophyToggle.Find("TrophyImage"+childIdx+"/dim").gameObject.SetActive(false);
					m_trnfTrophyToggle.Find("TrophyImage"+childIdx).GetComponent<Toggle>().enabled = true;
				}else{
					m_trnfTrophyToggle.Find("TrophyImage"+childIdx+"/dim").gameObject.SetActive(true);
					m_trnfTrophyToggle.Find("TrophyImage"+childIdx).GetComponent<Toggle>().enabled = false;	
				}
			}
		}else{
			
			// Active records unlock toggles by list position, and the maxima set here are replaced
			// later for the shown trophy.
			for(int childIdx = 1; childIdx <= Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count; childIdx++){
				m_trnfTrophyToggle.Find("TrophyImage"+childIdx+"/dim").gameObject.SetActive(false);
				m_trnfTrophyToggle.Find("TrophyImage"+childIdx).GetComponent<Toggle>().enabled = true;
				achieveTrophyTemp1				= Config.instance.AchieveTrophyList.Find( a => a.TrophyId == Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[childIdx-1].AchieveTrophyId);
				achieveTrophyTemp2				= achieveTrophyTemp1.TrophySwitchList.Find(a => a.SwitchId == Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[childIdx-1].AchieveTrophySwitchId);
				nMaximumSwitch					= achieveTrophyTemp1.TrophySwitchList.Count;
				nMaximumEntry					= achieveTrophyTemp2.SwitchEntryList.Count;
				
				// The final trophy at its last switch and last entry disables the enchant button.
				if(Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[childIdx-1].AchieveTrophyId == Config.instance.AchieveTrophyList.Count){
					
					AchieveTrophy lastAchieveTrophyTemp1	= Config.instance.AchieveTrophyList.Find( a => a.TrophyId == Config.instance.AchieveTrophyList.Count);
					int switchIdx							= Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[childIdx-1].AchieveTrophySwitchId; 
					int entryIdx							= Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[childIdx-1].AchieveTrophySwitchEntryId; 
					AchieveTrophySwitch lastAchieveTrophyTemp2	= lastAchieveTrophyTemp1.TrophySwitchList.Find(a => a.SwitchId == switchIdx);
					if(switchIdx == lastAchieveTrophyTemp1.TrophySwitchList.Count && entryIdx == lastAchieveTrophyTemp2.SwitchEntryList.Count){
						m_trnfBg.Find("Display5/EnchantButton").GetComponent<Button>().interactable = false;	
					}
				}
			}
			
			// Every toggle after the active ones is dimmed and disabled.
			for(int childIdx = (Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count+1); childIdx <= m_trnfTrophyToggle.childCount; childIdx++){
				m_trnfTrophyToggle.Find("TrophyImage"+childIdx+"/dim").gameObject.SetActive(true);
				m_trnfTrophyToggle.Find("TrophyImage"+childIdx).GetComponent<Toggle>().enabled = false;
			}
		}
		
		// Relights the markers of switches flagged IsActive on the shown trophy.
		achieveTrophyTemp1				= Config.instance.AchieveTrophyList.Find( a => a.TrophyId == num+1);
		for(int childIdx = 0; childIdx < achieveTrophyTemp1.TrophySwitchList.Count; childIdx++){
			if(achieveTrophyTemp1.TrophySwitchList[childIdx].IsActive){
				m_trnfDisplay.Find("Trophy/Switch"+childIdx).gameObject.SetActive(true);	
			}
		}
		
		// Callers here pass nSelIdx - 1 from a TrophyImage toggle, so num is 0 or more on that
		// path.
		if(num!=-1){
		
			/* 부가효과 패널 및 슬라이더바 UI 갱신 시작*/
			
			List<float> m_lTempOption 			= new List<float>();
			List<int> m_lTempOptionId			= new List<int>();	
				
			//변수 초기화
			nMaximumSwitch						= 0;
			nMaximumEntry						= 0;
			achieveTrophyTemp1					= Config.instance.AchieveTrophyList.Find( a => a.TrophyId == num+1);
			// The switch's entry count drives the edge cases below: entry 0, the last entry of a
			// switch, and the last entry of the last switch.
			achieveTrophyTemp2					= achieveTrophyTemp1.TrophySwitchList.Find(a => a.SwitchId == switchId);
			nMaximumSwitch						= achieveTrophyTemp1.TrophySwitchList.Count;
			nMaximumEntry						= achieveTrophyTemp2.SwitchEntryList.Count;
			
			//버튼엔트리 프로그래스바(원)
			if(entryId == 0 || entryId == nMaximumEntry && switchId != nMaximumSwitch){
				// && binds tighter than ||, so the label reads 0% at entry 0 or at the last entry
				// of any switch but the final one: switch 2 of 6 at its last entry shows 0%
				// because the next enchant starts switch 3.
				m_trnfDisplay.Find("Slider/Text").GetComponent<Text>().text																				= "0%";
			}else{
				m_trnfDisplay.Find("Slider/Text").GetComponent<Text>().text																				= (achieveTrophyTemp2.SwitchEntryList.Find(a => a.EntryId == entryId).ProgressPercentage / 100).ToString() + "%";
			}
			
			//첫번째 Switch, Entry일 경우
			if(switchId == 1 && entryId == 0){
				// At switch 1, entry 0 the panel previews entry 1 with accumulated values shown as
				// "0".
				AchieveTrophySwitchEntry achieveTrophySwitchEntry	= achieveTrophyTemp2.SwitchEntryList.Find( a => a.EntryId == 1);
				
				for(int i = 1; i <= achieveTrophySwitchEntry.SwitchEntryBuffList.Count; i++){
					m_lTempOptionId.Add(achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].AttrId);
					m_lTempOption.Add(achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].Value);
					//해당 항목 부가효과 이름 출력
					m_trnfDisplay.Find("Option/option"+i).GetComponent<Text>().text											= Config.instance.GetAttrName(achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].AttrId);
					
					//현재 누적 강화치 표시
					m_trnfDisplay.Find("Option/Image"+i+"/Text").GetComponent<Text>().text									= "0";
					
					//적용된 부가효과 표시
					m_trnfDisplay.Find("Option/Image"+i+"/EntryBuff").GetComponent<Text>().text								= Config.instance.FormatAttributeValue(m_lTempOptionId[i-1], m_lTempOption[i-1]);
					if(m_lTempOption[i-1] == 0){
						m_trnfDisplay.Find("Option/Image"+i+"/Image").gameObject.SetActive(false);	
					}else{
						m_trnfDisplay.Find("Option/Image"+i+"/Image").gameObject.SetActive(true);
					}	
				}
			//트로피의 마지막 Switch와 Switch의 마지막 Entry일 경우
			}else if(switchId == nMaximumSwitch && entryId == nMaximumEntry){
				// Fully enchanted: totals only, blank gain column, arrows hidden.
				AchieveTrophySwitchEntry achieveTrophySwitchEntry	= achieveTrophyTemp2.SwitchEntryList.Find( a => a.EntryId == entryId);
				
				for(int i = 1; i <= achieveTrophySwitchEntry.SwitchEntryBuffList.Count; i++){
					//해당 항목 부가효과 이름 출력
					m_trnfDisplay.Find("Option/option"+i).GetComponent<Text>().text								= Config.instance.GetAttrName(achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].AttrId);
					
					//현재 누적 강화치 표시
					m_trnfDisplay.Find("Option/Image"+i+"/Text").GetComponent<Text>().text						= Config.instance.FormatAttributeValue(
																														  achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].AttrId,
																														  achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].Value);
					//적용된 부가효과 표시
					m_trnfDisplay.Find("Option/Image"+i+"/EntryBuff").GetComponent<Text>().text					= " ";
					m_trnfDisplay.Find("Option/Image"+i+"/Image").gameObject.SetActive(false);	
				}
			}else {
				// The next entry is entry + 1, or entry 1 of the next switch when this one is
				// finished.
				AchieveTrophySwitchEntry achieveTrophySwitchEntry	= achieveTrophyTemp2.SwitchEntryList.Find( a => a.EntryId == entryId);
				AchieveTrophySwitchEntry achieveTrophySwtichEntry1;
				
				if(entryId == nMaximumEntry){
					achieveTrophyTemp2					= achieveTrophyTemp1.TrophySwitchList.Find(a => a.SwitchId == switchId + 1);
					achieveTrophySwtichEntry1			= achieveTrophyTemp2.SwitchEntryList.Find( a => a.EntryId == 1);
				}else{
					achieveTrophySwtichEntry1			= achieveTrophyTemp2.SwitchEntryList.Find( a => a.EntryId == entryId + 1);
				}
				
				for(int i = 0; i < achieveTrophySwitchEntry.SwitchEntryBuffList.Count; i++){
					m_lTempOptionId.Add(achieveTrophySwitchEntry.SwitchEntryBuffList[i].AttrId);
					// Gains are next value minus current value, matched by buff index, so both
					// entries must list buffs in the same order.
					m_lTempOption.Add(achieveTrophySwtichEntry1.SwitchEntryBuffList[i].Value - achieveTrophySwitchEntry.SwitchEntryBuffList[i].Value);
				}
				
				for(int i = 1; i <= achieveTrophySwitchEntry.SwitchEntryBuffList.Count; i++){
					//해당 항목 부가효과 이름 출력
					m_trnfDisplay.Find("Option/option"+i).GetComponent<Text>().text											= Config.instance.GetAttrName(achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].AttrId);
					
					//현재 누적 강화치 표시
					m_trnfDisplay.Find("Option/Image"+i+"/Text").GetComponent<Text>().text									= Config.instance.FormatAttributeValue(
																														  achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].AttrId,
																														  achieveTrophySwitchEntry.SwitchEntryBuffList[i-1].Value);											
					//적용된 부가효과 표시
					m_trnfDisplay.Find("Option/Image"+i+"/EntryBuff").GetComponent<Text>().text								= Config.instance.FormatAttributeValue(m_lTempOptionId[i-1], m_lTempOption[i-1]);										
					if(m_lTempOption[i-1] == 0){
						m_trnfDisplay.Find("Option/Image"+i+"/Image").gameObject.SetActive(false);	
					}else{
						m_trnfDisplay.Find("Option/Image"+i+"/Image").gameObject.SetActive(true);
					}
				}
			}
			
			
			/* 부가효과 패널 UI 갱신 끝*/
			
			/* 슬라이더바 UI 갱신 시작*/
			if(entryId == 0 || entryId == nMaximumEntry && switchId != nMaximumSwitch){
				// The slider follows the same rule as its label: empty at entry 0 and at a
				// finished non-final switch, otherwise ProgressPercentage / 10000.
				m_trnfDisplay.Find("Slider").gameObject.GetComponent<Slider>().value 		= 0;
			}else{
				m_trnfDisplay.Find("Slider").gameObject.GetComponent<Slider>().value 		= achieveTrophyTemp2.SwitchEntryList.Find(a => a.EntryId == entryId).ProgressPercentage / 10000f;
			}
			
			
			//일반적인 Entry일 경우
			if(entryId<=nMaximumEntry && switchId<=nMaximumSwitch){	
				// At a switch end (entry 10 of 10 on switch 2) pricing moves to switch 3 and the
				// required points shown are that switch's entry 1.
				int nTemp = entryId;
				if(entryId == nMaximumEntry && switchId < nMaximumSwitch ){
					achieveTrophyTemp2					= achieveTrophyTemp1.TrophySwitchList.Find(a => a.SwitchId == switchId + 1);
					nTemp = entryId = 0;
				}
				
				int nFreeTotalEnchantTrophy					= Config.instance.GameConfig.AchieveTrophyFreeEnchantCount - Config.instance.SelectedPlayCharacter.TotalEnchantCountAchieveTrophy;
				// Paid count as in SendAchieveTrophyEnchant: with 3 free and 4 used it is 4 - 3 +
				// 1 = 2, so the label shows twice AchieveTrophyEnchantDia.
				int nTotalEnchantTrophy						= Config.instance.SelectedPlayCharacter.TotalEnchantCountAchieveTrophy - Config.instance.GameConfig.AchieveTrophyFreeEnchantCount	+ 1;
				
				if(nTemp == nMaximumEntry && switchId == nMaximumSwitch){
					m_trnfBg.Find("Display5/Resource1/Text").GetComponent<Text>().text																= " ";
					m_trnfBg.Find("Display5/Resource2/Text").GetComponent<Text>().text																= " ";					
				}else{
					m_trnfBg.Find("Display5/Resource1/Text").GetComponent<Text>().text																	= achieveTrophyTemp2.SwitchEntryList.Find( a => a.EntryId == nTemp+1).RequiredAchievePoint.ToString("n0");	
					m_trnfBg.Find("Display5/Resource2/Text").GetComponent<Text>().text																	= (nTotalEnchantTrophy*Config.instance.GameConfig.AchieveTrophyEnchantDia).ToString();															
				}
				
				//무료 강화가 남아 있으면 사용한 무료강화 횟수 표시
				if(nFreeTotalEnchantTrophy >0){
					// While free enchants remain, the label shows used and total free enchants
					// instead of a price.
					m_trnfBg.Find("Display5/Resource2/Text").GetComponent<Text>().text														= string.Format( Config.instance.Dic["A13_TXT_053"], Config.instance.SelectedPlayCharacter.TotalEnchantCountAchieveTrophy, Config.instance.GameConfig.AchieveTrophyFreeEnchantCount);
				}			
			}
			/* 슬라이더바 UI 갱신 끝*/
		}
	}
	
	// 트로피 달성 시 새로운 트로피 추가 여부 판단
	public IEnumerator NextTrophyActivate(int trophyId, int switchId, int entryId) {
		//획득한 트로피 중 가장 높은 트로피 인덱스 업데이트
		Config.instance.SelectedPlayCharacter.CompleteAchieveTrophyId			= trophyId;
		
		// Must be run with StartCoroutine because it yields. It records trophyId as completed in
		// Config, then takes one of three branches: the final trophy at its last entry locks the
		// panel at 100%; otherwise, if the character meets the next trophy's requirement, the next
		// trophy is added and selected after one second; if not, the enchant button is disabled at
		// 100%.
		AchieveTrophy achieveTrophy 										= Config.instance.AchieveTrophyList.Find( a => a.TrophyId == trophyId);
		AchieveTrophySwitch achieveTrophySwitch 							= achieveTrophy.TrophySwitchList.Find( a => a.SwitchId == switchId);
		// For the last trophy no next trophy exists and this is null; the first branch below
		// covers the last trophy at its final entry.
		AchieveTrophy nextAchieveTrophy										= Config.instance.AchieveTrophyList.Find( a => a.TrophyId == trophyId + 1);
		
		// Stops a pending EnchantProgress so it cannot clear the 100% slider set below.
		if( EnchantProgressCoroutine != null) {
           	StopCoroutine(EnchantProgressCoroutine);
			EnchantProgressCoroutine = null;
		}
		
		// All three must hold: last trophy id, its last switch, and that switch's last entry.
		if(trophyId == Config.instance.AchieveTrophyList.Count && switchId == achieveTrophy.TrophySwitchList.Count && entryId == achieveTrophySwitch.SwitchEntryList.Count){
			// Switch markers are zero-based, so switchId 6 lights "Switch5".
			m_trnfBg.Find("Display5/Panel/Trophy/Switch"+(switchId-1)).gameObject.SetActive(true);	
			m_trnfBg.Find("Display5/Panel/Slider").gameObject.GetComponent<Slider>().value 									= 1;
			m_trnfBg.Find("Display5/Panel/Slider/Text").GetComponent<Text>().text													= "100%";
			m_trnfBg.Find("Display5/EnchantButton").GetComponent<Button>().interactable 											= false;	
		}else if(trophyId < Config.instance.AchieveTrophyList.Count && Config.instance.SelectedPlayCharacter.AchieveId >= nextAchieveTrophy.RequiredAchieveId){
			//새로운 트로피 순서와 화살표 이동, 새로운 트로피 토글 아이콘 활성화 처리
			Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Add(new ActivateAchieveTrophy(trophyId+1, 1, 0));
			m_trnfBg.Find("Display4/Toggle/TrophyImage"+(trophyId+1)+"/dim").gameObject.SetActive(false);
			m_trnfBg.Find("Display4/Toggle/TrophyImage"+(trophyId+1)).GetComponent<Toggle>().enabled 								= true;
			m_trnfBg.Find("Display5/Panel/Slider").gameObject.GetComponent<Slider>().value 								= 1;
			m_trnfBg.Find("Display5/Panel/Slider/Text").GetComponent<Text>().text												= "100%";
			// Lights the last switch marker of the finished trophy alongside the full slider.
			m_trnfBg.Find("Display5/Panel/Trophy/Switch5").gameObject.SetActive(true);	
			//시간 지연 후 다음 트로피 패널 토글
			yield return new WaitForSeconds(1.0f);
			// After the one-second pause, turning the next toggle on fires
			// OnValueChangedTrophyToggle, which redraws Display5 for the new trophy.
			m_trnfBg.Find("Display4/Toggle/TrophyImage"+(trophyId+1)).GetComponent<Toggle>().isOn = true;
		}else if(Config.instance.SelectedPlayCharacter.AchieveId < nextAchieveTrophy.RequiredAchieveId){
			// The next trophy is still locked by its RequiredAchieveId, so the finished one stays
			// on screen at 100% with enchanting disabled.
			m_trnfBg.Find("Display5/EnchantButton").GetComponent<Button>().interactable 											= false;
			m_trnfBg.Find("Display5/Panel/Slider").gameObject.GetComponent<Slider>().value 								= 1;
			m_trnfBg.Find("Display5/Panel/Slider/Text").GetComponent<Text>().text												= "100%";
			m_trnfBg.Find("Display5/Panel/Trophy/Switch5").gameObject.SetActive(true);	
		}
	}
	
	//	Display탭 인스턴스생성
	public void InstantiateDisplay( int DisplayIdx ) {
		// Creates DisplayN from the bundle under PopupBackground at a fixed anchored position,
		// stores it in the matching field, then sets scale and rotation to defaults. Only indices
		// 0 to 5 are handled.
		RectTransform RT_Display 						= null;
		
		//	현재업적 인스턴스
		switch( DisplayIdx ) {
			case 0:
				m_trnfCurrentAchieve 					= Instantiate( Config.instance.LoadBundleAsset< GameObject >("gui_achievement", "Display0") ).transform;
				RT_Display 								= m_trnfCurrentAchieve.GetComponent< RectTransform >();
				RT_Display.SetParent( m_trnfBg );
				RT_Display.name							= "Display0";
				// The anchored positions are fixed layout values for each page's panel.
				RT_Display.anchoredPosition3D 			= new Vector3( -822.6f, -247f, 0 );
				break;
			case 1:
				m_trnfAchieveList 						= Instantiate( Config.instance.LoadBundleAsset< GameObject >("gui_achievement", "Display1") ).transform;
				RT_Display 								= m_trnfAchieveList.GetComponent< RectTransform >();
				RT_Display.SetParent( m_trnfBg );		
				RT_Display.name							= "Display1";
				RT_Display.anchoredPosition3D 			= new Vector3( -822.6f, 329f, 0 );
				break;
			case 2:
				m_trnfTotalAchieveMain 					= Instantiate( Config.instance.LoadBundleAsset< GameObject >("gui_achievement", "Display2") ).transform;
				RT_Display 								= m_trnfTotalAchieveMain.GetComponent< RectTransform >();
				RT_Display.SetParent( m_trnfBg );		
				RT_Display.name							= "Display2";
				RT_Display.anchoredPosition3D 			= new Vector3( -273f, -17.25f, 0 );
				break;
			case 3:
				m_trnfTotalAchieveSub 					= Instantiate( Config.instance.LoadBundleAsset< GameObject >("gui_achievement", "Display3") ).transform;
				RT_Display 								= m_trnfTotalAchieveSub.GetComponent< RectTransform >();
				RT_Display.SetParent( m_trnfBg );		
				RT_Display.name							= "Display3";
				RT_Display.anchoredPosition3D 			= new Vector3( 508, -17.25f, 0 );
				break;
			case 4:
				m_trnfAchieveTrophyMain 				= Instantiate( Config.instance.LoadBundleAsset< GameObject >("gui_achievement", "Display4") ).transform;
				RT_Display 								= m_trnfAchieveTrophyMain.GetComponent< RectTransform >();
				RT_Display.SetParent( m_trnfBg );		
				RT_Display.name							= "Display4";
				RT_Display.anchoredPosition3D 			= new Vector3( -189.1f, -11.501f, 0 );
				// Building the trophy page hides the user info box holding diamonds and
				// achievement points.
				m_trnfBg.Find("ImageUserInfo").gameObject.SetActive(false);
				break;
			case 5:
				m_trnfAchieveTrophySub 					= Instantiate( Config.instance.LoadBundleAsset< GameObject >("gui_achievement", "Display5") ).transform;
				RT_Display 								= m_trnfAchieveTrophySub.GetComponent< RectTransform >();
				RT_Display.SetParent( m_trnfBg );		
				RT_Display.name							= "Display5";
				RT_Display.anchoredPosition3D 			= new Vector3( 598, -11.501f, 0 );
				break;
		}
		
		// SetParent keeps the world transform, so scale and rotation are reset to local defaults
		// after parenting.
		RT_Display.localScale 							= new Vector3( 1, 1, 1 );
		RT_Display.localEulerAngles 					= new Vector3( 0, 0, 0 );
	}
	
	//	업적 서브 미션 리스트 Instantiate Coroutine
	IEnumerator InstantiateAchieveMissionList( AchieveMaster achMaster ) {
		//	초기화
		m_trnfTotalAchieveSub.Find("ScrollBar").GetComponent<Scrollbar>().value	= 1;
		// Sets the scroll bar to 1 first, then creates one mission row per entry, each after the
		// next frame starts, so a long category appears over several frames; the category
		// listener's StopAllCoroutines cancels a list still being filled.
		for( int i = 0; i < achMaster.AccountHeroAchieveEntryList.Count; ++i ) {
			InstantiateAchieveMission( achMaster.AccountHeroAchieveEntryList[i] );
			// yield return null resumes on the next frame.
			yield return null;
		}
	}
				
	//	Toggle 제어 리스너 함수
	public void OnValueChangedMenuToggle( Toggle toggle ) {
		// Remove(0, 6) strips the six-character "Toggle" prefix, so "Toggle2" gives page 2.
		int nSelIdx 									= int.Parse( toggle.name.Remove(0, 6) );
		
		// Only a tab turning on and differing from the visible one acts; the previous tab's off
		// event and a repeat selection are ignored.
		if ( toggle.isOn == true && m_nMenu != nSelIdx ) {
			m_nMenu = nSelIdx;
			
			switch(m_nMenu){
				case 0 : {
					//	총업적, 업적 트로피 비활성화
					if(m_trnfTotalAchieveMain != null) {
						m_trnfTotalAchieveMain.gameObject.SetActive(false);
					}
					if(m_trnfTotalAchieveSub != null) {
						m_trnfTotalAchieveSub.gameObject.SetActive(false);
					}
				
					if(m_trnfAchieveTrophyMain != null) {
						m_trnfAchieveTrophyMain.gameObject.SetActive(false);
					}
					if(m_trnfAchieveTrophySub != null) {
						m_trnfAchieveTrophySub.gameObject.SetActive(false);
					}
					
					// The selected tab's label gets one colour tag and an Outline; the other two
					// get the other colour and no Outline, the same pattern in every case.
					m_trnfToggle.Find("Toggle0/Label").GetComponent<Text>().text							= "<color=#6D3C1EFF>" + Config.instance.Dic["A13_BTN_001"] + "</color>";
					m_trnfToggle.Find("Toggle1/Label").GetComponent<Text>().text							= "<color=#DBA771FF>" + Config.instance.Dic["A13_BTN_002"] + "</color>";
					m_trnfToggle.Find("Toggle2/Label").GetComponent<Text>().text							= "<color=#DBA771FF>" + Config.instance.Dic["A13_TXT_051"] + "</color>";
					
					m_trnfToggle.Find("Toggle0/Label").GetComponent<Outline>().enabled				= true;
					m_trnfToggle.Find("Toggle1/Label").GetComponent<Outline>().enabled				= false;
					m_trnfToggle.Find("Toggle2/Label").GetComponent<Outline>().enabled				= false;
					
					// Builds the page when either of its displays is missing; otherwise shows them
					// again and refreshes the data, since points or claims may have changed while
					// hidden.
					if( m_trnfCurrentAchieve == null || m_trnfAchieveList == null ) {
						InstantiateMenu();
					//	변수 데이터만 갱신
					} else {
						// Only this page is refreshed on return; the other two are only shown
						// again.
						m_trnfCurrentAchieve.gameObject.SetActive(true);
						m_trnfAchieveList.gameObject.SetActive(true);
						UpdateCurrentAchieve();
					}
					break;
				}
				case 1 : {
					//	현재업적, 업적 트로피 비활성화
					if(m_trnfCurrentAchieve != null) {
						m_trnfCurrentAchieve.gameObject.SetActive(false);
					}
					if(m_trnfAchieveList != null) {
						m_trnfAchieveList.gameObject.SetActive(false);
					}
					if(m_trnfAchieveTrophyMain != null) {
						m_trnfAchieveTrophyMain.gameObject.SetActive(false);
					}
					if(m_trnfAchieveTrophySub != null) {
						m_trnfAchieveTrophySub.gameObject.SetActive(false);
					}
					
					m_trnfToggle.Find("Toggle0/Label").GetComponent<Text>().text							= "<color=#DBA771FF>" + Config.instance.Dic["A13_BTN_001"] + "</color>";
					m_trnfToggle.Find("Toggle1/Label").GetComponent<Text>().text							= "<color=#6D3C1EFF>" + Config.instance.Dic["A13_BTN_002"] + "</color>";
					m_trnfToggle.Find("Toggle2/Label").GetComponent<Text>().text							= "<color=#DBA771FF>" + Config.instance.Dic["A13_TXT_051"] + "</color>";
					

					m_trnfToggle.Find("Toggle0/Label").GetComponent<Outline>().enabled				= false;
					m_trnfToggle.Find("Toggle1/Label").GetComponent<Outline>().enabled				= true;
					m_trnfToggle.Find("Toggle2/Label").GetComponent<Outline>().enabled				= false;
					
					if( m_trnfTotalAchieveMain == null || m_trnfTotalAchieveSub == null ) {
						InstantiateMenu();
					//	변수 데이터만 갱신
					} else {
						// Shown again without a rebuild, so the category selection and mission
						// list from the last visit remain.
						m_trnfTotalAchieveMain.gameObject.SetActive(true);
						m_trnfTotalAchieveSub.gameObject.SetActive(true);
					}
					break;
				}
				case 2 : {
					//	현재업적, 총업적 비활성화
					if(m_trnfTotalAchieveMain != null) {
						m_trnfTotalAchieveMain.gameObject.SetActive(false);
					}
					if(m_trnfTotalAchieveSub != null) {
						m_trnfTotalAchieveSub.gameObject.SetActive(false);
					}
					if(m_trnfCurrentAchieve != null) {
						m_trnfCurrentAchieve.gameObject.SetActive(false);
					}
					if(m_trnfAchieveList != null) {
						m_trnfAchieveList.gameObject.SetActive(false);
					}
					m_trnfToggle.Find("Toggle0/Label").GetComponent<Text>().text							= "<color=#DBA771FF>" + Config.instance.Dic["A13_BTN_001"] + "</color>";
					m_trnfToggle.Find("Toggle1/Label").GetComponent<Text>().text							= "<color=#DBA771FF>" + Config.instance.Dic["A13_BTN_002"] + "</color>";
					m_trnfToggle.Find("Toggle2/Label").GetComponent<Text>().text							= "<color=#6D3C1EFF>" + Config.instance.Dic["A13_TXT_051"] + "</color>";
					
					m_trnfToggle.Find("Toggle0/Label").GetComponent<Outline>().enabled				= false;
					m_trnfToggle.Find("Toggle1/Label").GetComponent<Outline>().enabled				= false;
					m_trnfToggle.Find("Toggle2/Label").GetComponent<Outline>().enabled				= true;
					
					// The trophy page is built on first visit, or just shown again with the panel
					// as last drawn.
					if( m_trnfAchieveTrophyMain == null || m_trnfAchieveTrophySub == null ) {
						InstantiateMenu();
					//	변수 데이터만 갱신
					} else {
						// Display4 and Display5 keep the state from the last visit, including any
						// open buff panel.
						m_trnfAchieveTrophyMain.gameObject.SetActive(true);
						m_trnfAchieveTrophySub.gameObject.SetActive(true);
					}
					break;
				}
			}
		}		
	}
	
	// 업적 획득 요청 전송
	public void SendAcquireAchieve() {		
		// Invoked without a null check, so at least one subscriber must be attached before a
		// claim.
		SendAcquireAchieveEvent();
	}
	
	//	업적 달성으로 다음 업적 체크
	public void UpdateAcquireAchieve() { 
		// Refreshes the popup after the character's AchieveId has changed: next id, wealth box,
		// current page, trophy tab access and notice mark, and unlocking of the next trophy. It
		// reads Display0 and Display1 through UpdateCurrentAchieve, so the current page must have
		// been built.
		m_nNextAchieveId 		= Config.instance.SelectedPlayCharacter.AchieveId + 1;
		
		//	주 업적
		Achieve mainAchieve 	= Config.instance.AchieveList.Find( a => a.AchieveId == Config.instance.SelectedPlayCharacter.AchieveId && a.CharacterId == Config.instance.SelectedPlayCharacter.CharacterId );
		
		//	유저 정보 갱신
		UpdateUserWealth();
		
		UpdateCurrentAchieve();
		
		AchieveTrophy currentTrophy = null;
		
		// This only ever enables the trophy tab; it never locks it again.
		if(Config.instance.SelectedPlayCharacter.AchieveId >= Config.instance.AchieveTrophyList.Find( t => t.TrophyId == 1).RequiredAchieveId){
			m_trnfToggle.Find("Toggle2").GetComponent<Toggle>().interactable = true;
		}
		
		// As in InitButton, the current trophy is the last active record's trophy, or trophy 1
		// when none is active.
		if(Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy == null || Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count <= 0){
			currentTrophy = Config.instance.AchieveTrophyList.Find( t => t.TrophyId == 1 );
		}else{
			currentTrophy = Config.instance.AchieveTrophyList.Find( t => t.TrophyId == Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[(Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count - 1)].AchieveTrophyId);
		}
		
		// Here the mark needs only the requirement and remaining free enchants; the
		// CompleteAchieveTrophyId check used in InitButton is not applied.
		if( currentTrophy.RequiredAchieveId <= Config.instance.SelectedPlayCharacter.AchieveId && Config.instance.GameConfig.AchieveTrophyFreeEnchantCount > Config.instance.SelectedPlayCharacter.TotalEnchantCountAchieveTrophy ){
			m_trnfToggle.Find("Toggle2/ContentsNoticeMark").gameObject.SetActive(true);	
		} else {
			m_trnfToggle.Find("Toggle2/ContentsNoticeMark").gameObject.SetActive(false);	
		}
		
		// Only when some, but not all, trophies are active can another one be unlocked here.
		if(Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count > 0 && Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count < Config.instance.AchieveTrophyList.Count){
			
			bool isLast 				= false;
			ActivateAchieveTrophy lastAchieveTrophy		= Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[(Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count - 1)];
			currentTrophy 				= Config.instance.AchieveTrophyList.Find( t => t.TrophyId == lastAchieveTrophy.AchieveTrophyId + 1);
			AchieveTrophy achieveTrophyTemp = Config.instance.AchieveTrophyList.Find( t => t.TrophyId == lastAchieveTrophy.AchieveTrophyId);
			AchieveTrophySwitch achieveSwitchTemp = achieveTrophyTemp.TrophySwitchList.Find(s => s.SwitchId == lastAchieveTrophy.AchieveTrophySwitchId);
			// isLast is set when the last active trophy sits at its final switch and final entry.
			if(lastAchieveTrophy.AchieveTrophySwitchId == achieveTrophyTemp.TrophySwitchList.Count && lastAchieveTrophy.AchieveTrophySwitchEntryId == achieveSwitchTemp.SwitchEntryList.Count){
				isLast = true;	
			}
			// The next trophy opens only when both the achievement requirement is met and the
			// previous trophy is fully enchanted; either alone is not enough.
			if(Config.instance.SelectedPlayCharacter.AchieveId >= currentTrophy.RequiredAchieveId && isLast){
				// Appends the next trophy at switch 1, entry 0 to the shared character data, the
				// same way NextTrophyActivate does.
				Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Add(new ActivateAchieveTrophy(currentTrophy.TrophyId, 1, 0));
				
				//새로운 트로피가 활성화 되었을경우 트로피 토글 갱신
				if(m_trnfBg.Find("Display4") !=null) {
					Transform m_trnfTrophyToggle 	= m_trnfBg.Find("Display4/Toggle");
					// Toggles 1 to the last active trophy are turned off before the new one is
					// turned on, leaving a single selected trophy.
					for(int i = 1; i<(lastAchieveTrophy.AchieveTrophyId+1); i++){
						m_trnfTrophyToggle.Find("TrophyImage"+i).GetComponent<Toggle>().isOn = false;
					}
							
					// Turning the new toggle on fires its listener, which redraws Display5 for the
					// new trophy; its dim overlay is then removed and the toggle enabled.
					m_trnfTrophyToggle.Find("TrophyImage"+(lastAchieveTrophy.AchieveTrophyId+1)).GetComponent<Toggle>().isOn = true;											
					m_trnfTrophyToggle.Find("TrophyImage"+(lastAchieveTrophy.AchieveTrophyId+1)+"/dim").gameObject.SetActive(false);
					m_trnfTrophyToggle.Find("TrophyImage"+(lastAchieveTrophy.AchieveTrophyId+1)).GetComponent<Toggle>().enabled 					= true;
				}
			}
		}	
	}
	
	//	현재업적 데이터 갱신
	void UpdateCurrentAchieve() {
		// Redraws the current page and the title list from AchieveId, AchievePoint and
		// m_nNextAchieveId; an empty title list is built first.
		if(m_trnfAchieveList.Find("Scroll View/List").childCount == 0){
			InstantiateAchieveTitleList();
			// Only a claimed achievement gets its lock removed and a check mark; AchieveId 0
			// leaves every row as built.
			if(Config.instance.SelectedPlayCharacter.AchieveId > 0 ) {
				m_trnfAchieveList.Find("Scroll View/List/Achieve" + Config.instance.SelectedPlayCharacter.AchieveId + "/Locked").gameObject.SetActive(false);
				m_trnfAchieveList.Find("Scroll View/List/Achieve" + Config.instance.SelectedPlayCharacter.AchieveId + "/CheckMark").gameObject.SetActive(true);
			}
		}else{
			if(Config.instance.SelectedPlayCharacter.AchieveId > 0 ) {
				// The previous row's check mark is cleared so only the current achievement shows
				// one: AchieveId 4 clears Achieve3 and marks Achieve4.
				if(Config.instance.SelectedPlayCharacter.AchieveId > 1) {
					m_trnfAchieveList.Find("Scroll View/List/Achieve" + (Config.instance.SelectedPlayCharacter.AchieveId -1) + "/CheckMark").gameObject.SetActive(false);	
				}
				m_trnfAchieveList.Find("Scroll View/List/Achieve" + Config.instance.SelectedPlayCharacter.AchieveId + "/Locked").gameObject.SetActive(false);
				m_trnfAchieveList.Find("Scroll View/List/Achieve" + Config.instance.SelectedPlayCharacter.AchieveId + "/CheckMark").gameObject.SetActive(true);
			}
		}
		
		// CheckAcquirableAchieve decides whether the claim button and the next row carry a notice
		// mark.
		bool isNext				= CheckAcquirableAchieve();
		if(isNext){
			// The mark goes on row AchieveId + 1 even when the affordable achievement found is a
			// later one.
			m_trnfAchieveList.Find("Scroll View/List/Achieve" + (Config.instance.SelectedPlayCharacter.AchieveId+1) + "/ContentsNoticeMark").gameObject.SetActive(true);
			m_trnfCurrentAchieve.Find("Button/ContentsNoticeMark").gameObject.SetActive(true);
		}else{
			m_trnfCurrentAchieve.Find("Button/ContentsNoticeMark").gameObject.SetActive(false);
		}
		
		// The current row's own notice mark is always cleared once it is claimed.
		if(Config.instance.SelectedPlayCharacter.AchieveId > 0 ) { 
			m_trnfAchieveList.Find("Scroll View/List/Achieve" + Config.instance.SelectedPlayCharacter.AchieveId + "/ContentsNoticeMark").gameObject.SetActive(false);
		}	
			
		// m_nNextAchieveId 1 means nothing is claimed, so the current title and icons are hidden
		// in the else branch.
		if(m_nNextAchieveId!=1) {
			m_trnfCurrentAchieve.Find("ImageLeft/Text/TextValue").gameObject.SetActive(true);
			m_trnfCurrentAchieve.Find("ImageLeft/Text/TextValue").GetComponent<Text>().text						= Config.instance.SelectedPlayCharacter.AchieveTitle;
			m_trnfCurrentAchieve.Find("ImageLeft/Text/TextValue").GetComponent<Gradient>().StartColor 			= ChangeTextColor(Config.instance.SelectedPlayCharacter.AchieveId, true);
			m_trnfCurrentAchieve.Find("ImageLeft/Text/TextValue").GetComponent<Gradient>().EndColor   			= ChangeTextColor(Config.instance.SelectedPlayCharacter.AchieveId, false);
			
			//	아이콘
			if(Config.instance.SelectedPlayCharacter.AchieveId > 5){
				// Same icon rule as the title list: ids above 5 show both icons, ids 1 to 5 hide
				// them.
				m_trnfCurrentAchieve.Find("ImageLeft/Text/Icon0").gameObject.SetActive(true);
				m_trnfCurrentAchieve.Find("ImageLeft/Text/Icon1").gameObject.SetActive(true);
				m_trnfCurrentAchieve.Find("ImageLeft/Text/Icon0").GetComponent<Image>().sprite		= Config.instance.LoadBundleAsset< Sprite >("gui_achievement", "ico_achpatten_" + Config.instance.SelectedPlayCharacter.AchieveId.ToString("00") );
				m_trnfCurrentAchieve.Find("ImageLeft/Text/Icon1").GetComponent<Image>().sprite		= Config.instance.LoadBundleAsset< Sprite >("gui_achievement", "ico_achpatten_" + Config.instance.SelectedPlayCharacter.AchieveId.ToString("00") );
			}else{
				m_trnfCurrentAchieve.Find("ImageLeft/Text/Icon0").gameObject.SetActive(false);
				m_trnfCurrentAchieve.Find("ImageLeft/Text/Icon1").gameObject.SetActive(false);
			}
		} else {
			// With nothing claimed the title text and both icons are hidden.
			m_trnfCurrentAchieve.Find("ImageLeft/Text/TextValue").gameObject.SetActive(false);
			m_trnfCurrentAchieve.Find("ImageLeft/Text/Icon0").gameObject.SetActive(false);
			m_trnfCurrentAchieve.Find("ImageLeft/Text/Icon1").gameObject.SetActive(false);
		}
		
			
		//	다음 업적
		if( m_nNextAchieveId <= m_lAchieveList.Count ) {
			
			// While a next achievement exists, its title, point gauge and the claim button are
			// shown; once every id is claimed the else branch hides them, which keeps
			// GainAchievement from looking past the list.
			Achieve nextAchievement 					= m_lAchieveList.Find( a => a.AchieveId == m_nNextAchieveId );
			m_trnfCurrentAchieve.Find("ImageCenter").gameObject.SetActive(true);
			m_trnfCurrentAchieve.Find("ImageGauge").gameObject.SetActive(true);
			m_trnfCurrentAchieve.Find("Button").gameObject.SetActive(true);
			m_trnfCurrentAchieve.Find("ImageCenter/Text/TextValue").GetComponent<Text>().text 					= nextAchievement.Title;
			m_trnfCurrentAchieve.Find("ImageCenter/Text/TextValue").GetComponent<Gradient>().StartColor			= ChangeTextColor(m_nNextAchieveId, true);
			m_trnfCurrentAchieve.Find("ImageCenter/Text/TextValue").GetComponent<Gradient>().EndColor   		= ChangeTextColor(m_nNextAchieveId, false);
			
			// The gauge is points over the next achievement's cost: 300 of 1,200 fills 0.25, and
			// fillAmount's clamp makes any claimable achievement look full.
			m_trnfCurrentAchieve.Find("ImageGauge/Image").GetComponent<Image>().fillAmount 					= (float)Config.instance.SelectedPlayCharacter.AchievePoint / (float)nextAchievement.Point;
			m_trnfCurrentAchieve.Find("ImageGauge/Image/Text").GetComponent<Text>().text						= string.Format( Config.instance.Dic["A13_TXT_009"], Config.instance.SelectedPlayCharacter.AchievePoint.ToString("n0"), nextAchievement.Point.ToString("n0"));
		} else {
			// All three are hidden together so no claim can be made past the last achievement.
			m_trnfCurrentAchieve.Find("ImageCenter").gameObject.SetActive(false);
			m_trnfCurrentAchieve.Find("ImageGauge").gameObject.SetActive(false);
			m_trnfCurrentAchieve.Find("Button").gameObject.SetActive(false);
		}
	}
	
	//	유저 정보 갱신
	void UpdateUserWealth() {
		// Shows the character's OwnDia and AchievePoint with group separators; Awake and
		// UpdateAcquireAchieve call this, and it is the only refresh of these two labels.
		m_trnfBg.Find("ImageUserInfo/ImageDia/Text").GetComponent<Text>().text			= Config.instance.SelectedPlayCharacter.OwnDia.ToString("n0");
		m_trnfBg.Find("ImageUserInfo/ImageMedal/Text").GetComponent<Text>().text		= Config.instance.SelectedPlayCharacter.AchievePoint.ToString("n0");
	}
	
	//	외부에서 메뉴 페이지 강제로 넘기기
	public void DisplayMenuPage( int PageNum ) {
		// Turns on Toggle0 to Toggle2 by number, and that toggle's listener switches the page;
		// PageNum must be 0, 1 or 2, and selecting the page already shown changes nothing.
		m_trnfToggle.Find("Toggle" + PageNum).GetComponent<Toggle>().isOn 			= true;
	}
}
