/*
 * Fills a status display by finding named children under its own transform with Transform.Find and
 * setting their text, sprites, colors and visibility, so the fixed child paths must match the
 * hierarchy. Start fills the auto-run and auto-battle labels once. SetHUD rebuilds the name,
 * emblem, fame, guild, achievement title, class frame (through SetClass) and buff line from its
 * arguments, and OpenGameSettingPopup raises OnClickedHud.
 */
using UnityEngine;
using UnityEngine.UI;

#region 主界面状态栏目的HUD控件
public class HUDControl : MonoBehaviour
{
    public delegate void OnClickedHUDDelegate();
    public event OnClickedHUDDelegate OnClickedHud;

	void Start()
	{
        InitString();
	}

    public void OpenGameSettingPopup()
    {
        // activeInHierarchy is false when AutoBattle or any of its parents is inactive, and the
        // null check skips raising the event when nobody has subscribed.
        if ( this.transform.Find( "AutoBattle" ).gameObject.activeInHierarchy && OnClickedHud != null )
            OnClickedHud();
    }

    private void InitString()
    {
        this.transform.Find( "AutoRun/Text" ).GetComponent<Text>().text = Config.instance.Dic[ "A02_TXT_014" ];
        this.transform.Find( "AutoBattle/Text" ).GetComponent<Text>().text = Config.instance.Dic[ "A02_TXT_015" ];
    }

    /// <summary>
    /// Five start/end color pairs for achievement titles with ids below 19. The row is (nAchieveId
    /// - 1) % 5, so ids 1, 6, 11 and 16 share row 0.
    /// </summary>
    private static readonly Color32[,] TitleGradients = new Color32[,] { { new Color32( 255, 252, 255, 255 ), new Color32( 202, 198, 198, 255 ) },
                                                                    { new Color32( 237, 255, 042, 255 ), new Color32( 116, 229, 033, 255 ) },
                                                                    { new Color32( 169, 241, 238, 255 ), new Color32( 015, 213, 255, 255 ) },
                                                                    { new Color32( 253, 219, 255, 255 ), new Color32( 246, 000, 255, 255 ) },
                                                                    { new Color32( 255, 217, 066, 255 ), new Color32( 255, 108, 000, 255 ) } };
    /// <summary>
    /// Used for ids of 19 and above. Rows 1 and 2 match TitleGradients, row 0 differs, and rows 3
    /// and 4 are swapped relative to it.
    /// </summary>
    private static readonly Color32[,] TitleGradients2 = new Color32[,] { { new Color32( 255, 252, 5, 255 ), new Color32( 255, 174, 0, 255 ) },
                                                                    { new Color32( 237, 255, 042, 255 ), new Color32( 116, 229, 033, 255 ) },
                                                                    { new Color32( 169, 241, 238, 255 ), new Color32( 015, 213, 255, 255 ) },
                                                                    { new Color32( 255, 217, 066, 255 ), new Color32( 255, 108, 000, 255 ) },
                                                                    { new Color32( 253, 219, 255, 255 ), new Color32( 246, 000, 255, 255 ) } };

    /// <summary>
    /// Each call hides the parts whose data is absent: fame when nFameId is not positive, guild
    /// when the name is null or empty, the title when nAchieveId is 0, and the buff when nBuffId is
    /// 0.
    /// </summary>
    public void SetHUD( string sName, int nFameId, string sFameTitle, int nTradition, string sGuildNm, int nAchieveId, string sAchieveTitle, bool isGM, bool isArenaWinner, bool isTournamentArenaWinner, int nBuffId = 0 )
    {
        this.transform.Find( "Titles/TextName" ).GetComponent<Text>().text = sName;

        // The emblem is always shown. nTradition is padded by D2, so 3 loads ico_transmission_03
        // from gui_transmission, and the sprite is skipped if no Image is attached.
        Transform traEmblem = this.transform.Find( "Titles/TextName/Image1" );
        traEmblem.gameObject.SetActive( true );
        var imgEmblem = traEmblem.GetComponent< Image >();
        if ( imgEmblem != null )
            imgEmblem.sprite = Config.instance.LoadBundleAsset< Sprite >( "gui_transmission" , "ico_transmission_" + nTradition.ToString( "D2" ) );
        // sFameTitle is ignored unless nFameId is positive, and it is shown in square brackets.
        if ( nFameId > 0 )
        {
            this.transform.Find( "Titles/Fame/TextFame" ).gameObject.SetActive( true );
            this.transform.Find( "Titles/Fame/TextFame" ).GetComponent<Text>().text = "[" + sFameTitle + "]";
        }
        else
        {
            this.transform.Find( "Titles/Fame/TextFame" ).gameObject.SetActive( false );
        }
        if ( sGuildNm == null || sGuildNm == string.Empty )
        {
            this.transform.Find( "GuildName" ).gameObject.SetActive( false );
        }
        else
        {
            this.transform.Find( "GuildName" ).gameObject.SetActive( true );
            this.transform.Find( "GuildName" ).GetComponent<Text>().text = sGuildNm;
        }

        if ( nAchieveId == 0 )
        {
            this.transform.Find( "AchieveTitle" ).gameObject.SetActive( false );
        }
        else
        {
            this.transform.Find( "AchieveTitle" ).gameObject.SetActive( true );
            this.transform.Find( "AchieveTitle/Text" ).GetComponent<Text>().text = sAchieveTitle;

            Gradient grad = this.transform.Find( "AchieveTitle/Text" ).GetComponent<Gradient>();
            // Worked example: id 8 gives (8 - 1) % 5 = 2, row 2 of TitleGradients, and id 23 gives
            // 22 % 5 = 2, row 2 of TitleGradients2.
            if ( nAchieveId < 19 )
            {
                grad.StartColor = TitleGradients[ ( nAchieveId - 1 ) % 5, 0 ];
                grad.EndColor = TitleGradients[ ( nAchieveId - 1 ) % 5, 1 ];
            } else 
            {
                grad.StartColor = TitleGradients2[ ( nAchieveId - 1 ) % 5, 0 ];
                grad.EndColor = TitleGradients2[ ( nAchieveId - 1 ) % 5, 1 ];
            }

            Transform traLeft = this.transform.Find( "AchieveTitle/LeftBracket" );
            Transform traRight = this.transform.Find( "AchieveTitle/RightBracket" );

            // Only ids above 5 get bracket art. Format 0# pads to two digits, so id 7 loads
            // ico_achpatten_07 and id 12 loads ico_achpatten_12.
            if ( nAchieveId > 5 )
            {
                var spr = Config.instance.LoadBundleAsset<Sprite>( "gui_achievement", "ico_achpatten_" + nAchieveId.ToString( "0#" ) );
                // If no sprite is found, the brackets keep the visibility and sprite from an
                // earlier call.
                if ( spr != null )
                {
                    traLeft.gameObject.SetActive( true );
                    traRight.gameObject.SetActive( true );
                    traLeft.GetComponent<Image>().sprite = spr;
                    traRight.GetComponent<Image>().sprite = spr;
                }
            }
            else
            {
                traLeft.gameObject.SetActive( false );
                traRight.gameObject.SetActive( false );
            }
        }

        // Arena flags override GM. isGM with isArenaWinner gives ArenaWinner, both arena flags
        // give ArenaUnifiedWinner whatever isGM is, and no flag leaves the empty name that hides
        // the frame.
        string className = string.Empty;
        if( isGM )
            className = "GM";

        if( isArenaWinner && !isTournamentArenaWinner )
            className = "ArenaWinner";
        else if( !isArenaWinner && isTournamentArenaWinner )
            className = "TournamentArenaWinner";
        else if( isArenaWinner && isTournamentArenaWinner )
            className = "ArenaUnifiedWinner";

        this.SetClass( className );

        // An unknown nBuffId hides the line the same as 0, while a found buff is written as a
        // rich-text color tag using buff.Color and buff.Name.
        if ( nBuffId == 0 )
        {
            this.transform.Find( "Buff" ).gameObject.SetActive( false );
        }
        else
        {
            FullMoonBuff buff = Config.instance.FullMoonBuffList.Find( a => a.BuffId == nBuffId );
            if ( buff != null )
            {
                this.transform.Find( "Buff/Image/Text" ).GetComponent<Text>().text = string.Format( "<color={0}>{1}</color>", buff.Color, buff.Name );
                this.transform.Find( "Buff" ).gameObject.SetActive( true );
            }
            else
            {
                this.transform.Find( "Buff" ).gameObject.SetActive( false );
            }
        }
    }

    /// <summary>
    /// Matches className exactly. Each of the four known names sets the label text, label color,
    /// frame sprite from gui_game and preferred width, then shows the frame.
    /// </summary>
    public void SetClass( string className = "" )
    {
        Text lbName = this.transform.Find( "Class/Text" ).GetComponent<Text>();
        Image imgFrame = this.transform.Find( "Class" ).GetComponent<Image>();

        switch( className )
        {
            case "GM":
                lbName.text = Config.instance.Dic[ "A02_TXT_138" ];
                lbName.color = new Color32( 109, 60, 30, 255 );
                imgFrame.sprite = Config.instance.LoadBundleAsset<Sprite>( "gui_game", "frm_title_01" );
                imgFrame.GetComponent<LayoutElement>().preferredWidth = 109;
                imgFrame.gameObject.SetActive( true );
                break;

            case "ArenaWinner":
                lbName.text = Config.instance.Dic[ "A02_TXT_139" ];
                lbName.color = new Color32( 103, 26, 19, 255 );
                imgFrame.sprite = Config.instance.LoadBundleAsset<Sprite>( "gui_game", "frm_title_02" );
                imgFrame.GetComponent<LayoutElement>().preferredWidth = 133;
                imgFrame.gameObject.SetActive( true );
                break;

            case "TournamentArenaWinner":
                lbName.text = Config.instance.Dic[ "A02_TXT_220" ];
                lbName.color = new Color32( 47, 7, 66, 255 );
                imgFrame.sprite = Config.instance.LoadBundleAsset<Sprite>( "gui_game", "frm_title_03" );
                imgFrame.GetComponent<LayoutElement>().preferredWidth = 133;
                imgFrame.gameObject.SetActive( true );
                break;

            case "ArenaUnifiedWinner":
                lbName.text = Config.instance.Dic[ "A02_TXT_221" ];
                lbName.color = new Color32( 47, 7, 66, 255 );
                imgFrame.sprite = Config.instance.LoadBundleAsset<Sprite>( "gui_game", "frm_title_04" );
                imgFrame.GetComponent<LayoutElement>().preferredWidth = 133;
                imgFrame.gameObject.SetActive( true );
                break;

            // The label is a child of Class, so hiding the frame hides it too, with its old text
            // kept.
            default:
                imgFrame.gameObject.SetActive( false );
                break;
        }
    }


}
#endregion
