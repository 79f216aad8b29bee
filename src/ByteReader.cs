/*
 * Reads text lines from an in-memory byte buffer, decoding each as UTF-8, and parses key=value
 * lines into a dictionary. mOffset is the shared cursor: ReadLine moves it past each line and its
 * terminator, and ReadDictionary keeps reading while canRead reports bytes left.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class ByteReader 
{
	byte[] mBuffer;
	int mOffset = 0;

	public ByteReader (byte[] bytes) { mBuffer = bytes; }
	public ByteReader (TextAsset asset) { mBuffer = asset.bytes; }

	public bool canRead { get { return (mBuffer != null) && (mOffset < mBuffer.Length); } }

	static string ReadLine (byte[] buffer, int start, int count)
	{
		return Encoding.UTF8.GetString(buffer, start, count);
	}
	
	public string ReadLine ()
	{
		// Bytes below 32 before a line are skipped, so blank lines and the LF of a CR LF pair
		// never produce empty lines.
		int max = mBuffer.Length;
		while (mOffset < max && mBuffer[mOffset] < 32) ++mOffset;

		int end = mOffset;

		if (end < max)
		{
			for (;;)
			{
				if (end < max)
				{
					int ch = (int)mBuffer[end++];
					if (ch != '\n' && ch != '\r') continue;
				}
				else ++end;
				break;
			}

			// end is one past the terminator, or bumped one past the buffer end, so the -1 drops
			// it either way. For "ab\ncd" the first call reads 2 bytes, "ab"; the second reaches
			// end 5, bumps it to 6 and reads 6-3-1 = 2 bytes, "cd".
			string line = ReadLine(mBuffer, mOffset, end - mOffset - 1);
			mOffset = end;
			return line;
		}
		// Only control bytes remained, so the reader is marked finished and null is returned.
		mOffset = max;
		return null;
	}
	
	public Dictionary<string, string> ReadDictionary ()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		char[] separator = new char[] { '=' };

		while (canRead)
		{
			string line = ReadLine();

			if (line == null) break;
			if (line.StartsWith("//")) continue;

			// Splits at the first '=' only, and empty parts are dropped, so "key=" or "=value"
			// gives one part and the line is ignored. Later duplicate keys overwrite earlier ones,
			// and a literal backslash-n in a value becomes a newline.
			string[] split = line.Split(separator, 2, System.StringSplitOptions.RemoveEmptyEntries);

			if (split.Length == 2)
			{
				string key = split[0].Trim();
				string val = split[1].Trim().Replace("\\n", "\n");
				dict[key] = val;
			}
		}
		return dict;
	}
}
