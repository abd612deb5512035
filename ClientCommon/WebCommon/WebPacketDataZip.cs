using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace WebCommon
{
	// 웹 서버가 큰 문자열(게임 데이터, 클라이언트 텍스트)을 보낼 때 쓰는 압축: UTF-8 바이트를 GZip으로 묶어 base64로 보낸다.
	public static class WebPacketDataZip
	{
		public static string ZipToBase64(string sText)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (GZipStream gzip = new GZipStream(ms, CompressionMode.Compress))
				{
					byte[] bytes = Encoding.UTF8.GetBytes(sText);
					gzip.Write(bytes, 0, bytes.Length);
				}
				return Convert.ToBase64String(ms.ToArray());
			}
		}

		public static string UnZipFromBase64(string sBase64)
		{
			using (GZipStream gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(sBase64)), CompressionMode.Decompress))
			using (StreamReader reader = new StreamReader(gzip, Encoding.UTF8))
			{
				return reader.ReadToEnd();
			}
		}
	}
}
