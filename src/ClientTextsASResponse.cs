/*
 * On a zero result, unpacks the compressed base64 "clientTexts" field, deserializes it into a
 * WPDClientTexts object, reloads Config's shared text dictionary from it and writes the unpacked
 * string to the client-texts file. The dictionary is cleared before it is refilled, so texts from
 * any earlier load are dropped.
 */
using System;
using LitJson;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using RTLService;

public class ClientTextsASResponse : AuthServerResponse
{
    private WebCommon.WPDClientTexts m_clientText;

    public ClientTextsASResponse()
    {
    }

    public WebCommon.WPDClientTexts ClientText
    {
        get { return m_clientText; }
    }

    protected override void HandleBody()
    {
        base.HandleBody();
        int nResult = LitJsonUtil.GetIntProperty(m_joContent, "result");

        if (nResult == 0)
        {
            // The field is first unzipped from base64. The resulting string is then handed to
            // DeserializeFromBase64String and is also what gets saved, so the file holds the
            // unzipped form rather than the raw field.
            string stringProperty = LitJsonUtil.GetStringProperty(m_joContent, "clientTexts");
            string base64DecodedName = Config.instance.UnZipFromBase64(stringProperty);
            m_clientText = new WebCommon.WPDClientTexts();
            m_clientText.DeserializeFromBase64String(base64DecodedName);

            Config.instance.Dic.Clear();

            if (m_clientText != null)
            {
                // For Arabic, each value goes through RTL.Convert with Arabic number formatting
                // before it is stored, and other languages store the value directly. Keys and
                // values are trimmed in both branches.
                if (Config.instance.Language == "ar")
                {
                    for (int i = 0; i < m_clientText.clientTexts.Length; i++)
                    {
                        Config.instance.Dic.Add(m_clientText.clientTexts[i].name.Trim(), RTL.Convert(m_clientText.clientTexts[i].value.Trim(), RTL.NumberFormat.Arabic, false));
                    }
                }
                else
                {
                    for (int i = 0; i < m_clientText.clientTexts.Length; i++)
                        Config.instance.Dic.Add(m_clientText.clientTexts[i].name.Trim(), m_clientText.clientTexts[i].value.Trim());
                }
            }

            // File.Create replaces any existing file, and BinaryFormatter writes the string in its
            // binary serialization format rather than as plain text.
            using (FileStream fs = File.Create(Config.instance.FN_CLIENT_TEXTS))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(fs, base64DecodedName);
                fs.Close();
                fs.Dispose();
            }
        }
    }
}
