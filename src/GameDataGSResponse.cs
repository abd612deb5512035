/*
 * On a zero result, unzips the base64 "gameDatas" field, deserializes it into the WPDGameDatas
 * exposed as GameData, and writes the unzipped string to Config's game-data file with
 * BinaryFormatter. GameData stays null on any other result.
 */
using LitJson;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class GameDataGSResponse : GameServerResponse
{
    private WebCommon.WPDGameDatas m_gameData;

    public GameDataGSResponse()
    {
    }

    public WebCommon.WPDGameDatas GameData
    {
        get { return m_gameData; }
    }

    protected override void HandleBody()
    {
        base.HandleBody();
        int nResult = LitJsonUtil.GetIntProperty(m_joContent, "result");
        if (nResult == 0)
        {

            string stringProperty = LitJsonUtil.GetStringProperty(m_joContent, "gameDatas");

            string base64DecodedName = Config.instance.UnZipFromBase64(stringProperty);
            m_gameData = new WebCommon.WPDGameDatas();
            m_gameData.DeserializeFromBase64String(base64DecodedName);

            // The file is recreated on each successful reply, so it holds only the latest unzipped
            // string and not the raw field.
            using (FileStream fs = File.Create(Config.instance.FN_GAME_DATA))
            {
                BinaryFormatter formatter = new BinaryFormatter();

                formatter.Serialize(fs, base64DecodedName);
                fs.Close();
                fs.Dispose();
            }
        }
    }
}
