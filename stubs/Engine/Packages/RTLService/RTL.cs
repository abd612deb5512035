// Stands in for the RTLService package (right-to-left text support): RTL.Convert. Shaping and reordering for
// display are outside code, so the stand-in gives the text back in logical order, with its digits written as the
// number format asks.
namespace RTLService
{
	public static class RTL
	{
		// Keep: digits left as they are; English: Western digits 0-9; Arabic: Arabic-Indic digits; Farsi: Persian digits.
		public enum NumberFormat { Keep, English, Arabic, Farsi }

		public static string Convert(string text, NumberFormat format = NumberFormat.Keep, bool visualOrder = false)
		{
			if (string.IsNullOrEmpty(text) || format == NumberFormat.Keep) return text;
			char zero = format == NumberFormat.Arabic ? '\u0660' : format == NumberFormat.Farsi ? '\u06F0' : '0';
			char[] chars = text.ToCharArray();
			for (int i = 0; i < chars.Length; i++)
			{
				int digit = Digit(chars[i]);
				if (digit >= 0) chars[i] = (char)(zero + digit);
			}
			return new string(chars);
		}

		static int Digit(char c)
		{
			if (c >= '0' && c <= '9') return c - '0';
			if (c >= '\u0660' && c <= '\u0669') return c - '\u0660';
			if (c >= '\u06F0' && c <= '\u06F9') return c - '\u06F0';
			return -1;
		}
	}
}
