/// <summary>
/// Values kept in the settings' PlayerPrefs: 0 off, 1 on (NotLoading*Id == 1 skips loading, BackgroundSoundId 1
/// plays); the quality level is the index of its toggle, 0 very low ... 3 very high, 2 the default.
/// </summary>
public enum EnGamePreferencesSetting
{
    OFF = 0,
    ON = 1,
    VERY_LOW = 0,
    LOW = 1,
    MEDIUM = 2,
    VERY_HIGH = 3,
}
