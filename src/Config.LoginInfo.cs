using System;
using System.Collections.Generic;

/// <summary>
/// Config piece: login, account, server and client-version settings.
/// </summary>
public partial class Config
{
    // 서버/접속 (폰 빌드는 네이티브 계층을 거친다)
    public EnConnectMode ConnectMode { get; set; } = EnConnectMode.WITH_SDK;
    public EnServiceMode ServiceMode { get; set; }
    public EnServiceCode ServiceCode { get; set; }
    public EnPlatformID PlatformID { get; set; }
    public string GateServerApiUrl { get; set; }
    public string AuthServerApiUrl { get; set; }
    public string GameServerApiUrl { get; set; }
    /// <summary>
    /// 점검 공지 주소 (서버 설정 noticeUrl)
    /// </summary>
    public string NoticeUrl
    {
        get
        {
            string sUrl;
            return SystemSettingList.TryGetValue("noticeUrl", out sUrl) ? sUrl : string.Empty;
        }
    }
    public string AssetBundleVersion { get; set; }
    public List<string> VersionList { get; set; }
    /// <summary>
    /// 클라이언트 버전: 네이티브 계층이 알려 준 VersionName (서버 설정 clientVersion과 비교한다)
    /// </summary>
    public string Version { get { return VersionName; } }
    public string VersionName { get; set; }
    public int VersionCode { get; set; }
    public int MarketMoneyType { get; set; }
    public bool MarketMoneyTypeServerSetting { get; set; }
    public bool IsVisibleFriend { get; set; }

    /// <summary>
    /// 서버 설정값 (이름 -> 값)
    /// </summary>
    public Dictionary<string, string> SystemSettingList = new Dictionary<string, string>();

    /// <summary>
    /// 지원 언어 (언어 -> 언어 코드)
    /// </summary>
    public Dictionary<EnServerLanguage, string> SupportedLanguageList = new Dictionary<EnServerLanguage, string>();

    // 선택한 서버
    public int SelectedServerId { get; set; }
    public int SelectedVirtualServerId { get; set; }
    public string SelectedServerName { get; set; }
    public string SelectedServerOpenTime { get; set; }
    public string SelectedServerTimeZone { get; set; }
    public string SelectedServerGroupName { get; set; }
    public string SelectedServerRegionName { get; set; }

    // 계정
    public User CurrentUser { get; set; }
    public string AccountId { get; set; }
    public string AccessToken { get; set; }
    public List<Character> CharacterList = new List<Character>();
    public Character SelectedPlayCharacter { get; set; }
    /// <summary>
    /// 선택한 영웅의 CharacterList 안 위치 (없으면 0)
    /// </summary>
    public int SelectedIndex { get { return SelectedPlayCharacter == null ? 0 : Math.Max(0, CharacterList.FindIndex(a => a.CharacterAccountId == SelectedPlayCharacter.CharacterAccountId)); } }
    public GameConfig GameConfig { get; set; }
    public GameEnvSetting GameEnvSetting { get; set; }
    public EXFieldOFHonor FieldOfHonor { get; set; }

    // 언어
    public string Language = "en";

    /// <summary>
    /// 현재 언어(Language 코드)의 서버 언어 ID. 지원 언어 목록에 없으면 코드로 바꿔 찾는다.
    /// </summary>
    public int LanguageId
    {
        get
        {
            foreach (KeyValuePair<EnServerLanguage, string> item in SupportedLanguageList)
            {
                if (item.Value == Language)
                    return (int)item.Key;
            }
            return (int)ConvertToServerLanguage(Language);
        }
    }

    // 로컬 캐시 파일
    public string FN_CLIENT_TEXTS { get; set; }
    public string FN_GAME_DATA { get; set; }
    /// <summary>
    /// 게임 데이터/클라이언트 텍스트를 받는 중이면 false, 받은 뒤(또는 받을 것이 없으면) true.
    /// 받는 쪽이 DataDownloadProgress(0~1)와 함께 갱신한다.
    /// </summary>
    public bool IsDoneDataDownload = true;
    public float DataDownloadProgress { get; set; }

    // 화면 전환 상태
    public bool isTransform_CharacterSelect { get; set; }
    public bool isTransform_CreateCharacter { get; set; }
    public bool isTransform_Logout { get; set; }

    public int DeviceScreenWidth { get; set; }
    public int DeviceScreenHeight { get; set; }

    // 접속 시간/핑
    public DateTime LoginTime { get; set; }
    public float StartTime { get; set; }
    public List<int> PingTimeList = new List<int>();
    public int MaxPingTime { get; set; }
    public int MinPingTime { get; set; }
    public DateTime TournamentArenaTrialEndTime { get; set; }

    // 채팅
    public int ChatDelay { get; set; }

    /// <summary>
    /// 채팅 금지(제재 종류 1) 중이 아니면 채팅할 수 있다.
    /// </summary>
    public bool IsChattingAvailable { get { return SelectedPlayCharacter == null || SelectedPlayCharacter.IsBlocked() != 1; } }
    public bool ShowNotice { get; set; }

    // 결제
    public List<StoreBanners> StoreBannersList = new List<StoreBanners>();
    public List<PackageProduct> PackageProductList { get; set; }
    public string LogId { get; set; }
    public bool StorekitInitialized { get; set; }
    public bool IsSendedAdjustRevenue { get; set; }
    public string TempSku { get; set; }
    public string TempTransactionId { get; set; }
}
