/*
 * Converts values to and from the PHP serialize text format: null, bool, int and uint, double and
 * float, strings with UTF-8 byte lengths, ArrayList as arrays and Hashtable as stdClass objects.
 * serialize recurses over containers. unserialize walks the text with the static cursor c, and
 * each nested unserialize_internal call moves c past what it read, so values must be read in
 * order. Strings that match pattern come back as AsDate values.
 */
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using System;
using System.Collections;
using System.Collections.Generic;
public class Serializer
{
	/// <summary>
	/// Read position in the text being unserialized; all calls share it, so one unserialize must
	/// finish before another starts.
	/// </summary>
	private static uint c;

	/// <summary>
	/// Matches a weekday, day, month, year, three two-digit time fields and a signed four-digit
	/// offset; strings of this shape are turned back into AsDate.
	/// </summary>
	private static RegexPack pattern = new RegexPack("[A-Z][a-z]{2}, \\d{2} [A-Z][a-z]{2} \\d{4} \\d{2} \\d{2} \\d{2} (\\+|\\-)\\d{4}", "g");

	private static Dictionary<string, int> switchMap;

	public Serializer()
	{
	}

	public static string serialize(object data)
	{
		string result;
		ArrayList parts = new ArrayList();
		int count = 0;
		if (data == null)
		{
			result = "N;";
		}
		else if (data is bool)
		{
			result = "b:" + AScomp.toUint(data) + ";";
		}
		else if (data is int)
		{
			result = "i:" + data.ToString() + ";";
		}
		else if (data is uint)
		{
			result = "i:" + data.ToString() + ";";
		}
		else if (data is double)
		{
			result = "d:" + data.ToString() + ";";
		}
		else if (data is float)
		{
			result = "d:" + data.ToString() + ";";
		}
		else if (data is string)
		{
			// The length counts UTF-8 bytes, not chars: "é" becomes s:2:"é";.
			result = string.Concat(new object[]
			{
				"s:",
				Serializer._calcUtf8StrSize((string)data),
				":\"",
				data,
				"\";"
			});
		}
		else if (data is AsDate)
		{
			result = string.Concat(new object[]
			{
				"s:",
				Serializer._calcUtf8StrSize((data as AsDate).toString()),
				":\"",
				(data as AsDate).toString(),
				"\";"
			});
		}
		else if (data is ArrayList)
		{
			for (int i = 0; i < (data as ArrayList).Count; i++)
			{
				// Indexes are written as explicit int keys: the list ["x"] becomes
				// a:1:{i:0;s:1:"x";}.
				parts.Add(Serializer.serialize(i));
				parts.Add(Serializer.serialize((data as ArrayList)[i]));
				count++;
			}
			result = string.Concat(new object[]
			{
				"a:",
				count,
				":{",
				AScomp.join(parts, string.Empty),
				"}"
			});
		}
		else if (data is Hashtable)
		{
			ArrayList keys = new ArrayList();
			// Keys must be strings, because the loop casts each one; sorting them makes the output
			// independent of hash order.
			foreach (string key in (data as Hashtable).Keys)
			{
				keys.Add(key);
			}
			keys.Sort();
			foreach (string key in keys)
			{
				parts.Add(Serializer.serialize(key));
				parts.Add(Serializer.serialize((data as Hashtable)[key]));
				count++;
			}
			result = string.Concat(new object[]
			{
				"O:8:\"stdClass\":",
				count,
				":{",
				AScomp.join(parts, string.Empty),
				"}"
			});
		}
		else
		{
			// Any other type is written as the integer 0.
			result = "i:0;";
		}
		return result;
	}

	public static object unserialize(string data)
	{
		Serializer.c = 0u;
		return Serializer.unserialize_internal(data);
	}

	private static object unserialize_internal(string data)
	{
		object result = null;
		ArrayList work = new ArrayList();
		string type = AScomp.charAt(data, AScomp.toInt(Serializer.c));
		uint pos = 0u;
		bool isDense = true;
		uint count;
		// A type char not listed here leaves c where it is and returns null.
		switch (type)
		{
		case "N":
			// Skips "N;".
			Serializer.c += 2u;
			break;
		case "b":
			result = (AScomp.substr(data, AScomp.toInt(Serializer.c) + 2, 1) == "1");
			// Skips "b:1;" or "b:0;"; only "1" reads as true.
			Serializer.c += 4u;
			break;
		case "i":
			// For "i:42;" at c=0, ';' is at 4, the digits from 2 to 4 give 42, and c moves to 5.
			work.Add(AScomp.indexOf(data, ";", AScomp.toInt(Serializer.c)));
			pos = Serializer.c + 2u;
			Serializer.c = AScomp.toUint(work[0]) + 1u;
			result = AScomp.toInt(AScomp.substring(data, AScomp.toInt(pos), AScomp.toInt(work[0])));
			break;
		case "d":
			work.Add(AScomp.indexOf(data, ";", AScomp.toInt(Serializer.c)));
			pos = Serializer.c + 2u;
			Serializer.c = AScomp.toUint(work[0]) + 1u;
			result = AScomp.toFloat(AScomp.substring(data, AScomp.toInt(pos), AScomp.toInt(work[0])));
			break;
		case "s":
			work.Add(AScomp.toInt(AScomp.indexOf(data, ":", AScomp.toInt(Serializer.c) + 2)));
			work.Add(AScomp.toInt(work[0]) + 2);
			pos = Serializer.c + 2u;
			work.Add(0);
			work.Add(AScomp.toInt(AScomp.substring(data, AScomp.toInt(pos), AScomp.toInt(work[0]))));
			// A zero length skips the whole 0:""; that follows, five chars from pos.
			if (AScomp.toInt(work[3]) == 0)
			{
				result = string.Empty;
				Serializer.c = pos + 5u;
			}
			else
			{
				// The stored length counts bytes, so it is turned into a char count before
				// reading: for s:2:"é"; size 2 gives 1 char, read from index 5, and c moves to 8,
				// just past the closing quote and semicolon.
				int charCount = Serializer._calcUtf8StrLength(data, Serializer.c, AScomp.toUint(work[3]));
				if (charCount != AScomp.toInt(work[3]))
				{
					result = AScomp.substr(data, AScomp.toInt(work[0]) + 2, charCount);
					Serializer.c = AScomp.toUint(work[0]) + 4u + AScomp.toUint(charCount);
				}
				else
				{
					result = AScomp.substr(data, AScomp.toInt(work[0]) + 2, AScomp.toInt(work[3]));
					Serializer.c = AScomp.toUint(work[0]) + 4u + AScomp.toUint(work[3]);
				}
			}
			if (Serializer.pattern.IsMatch((string)result))
			{
				result = new AsDate(DateTimeOffset.ParseExact((string)result, "ddd, dd MMM yyyy HH mm ss zzz", System.Globalization.CultureInfo.InvariantCulture).ToUnixTimeMilliseconds());
			}
			break;
		case "a":
			pos = Serializer.c + 2u;
			work.Add(AScomp.toInt(AScomp.indexOf(data, ":", AScomp.toInt(pos))));
			work.Add(AScomp.toInt(AScomp.substring(data, AScomp.toInt(pos), AScomp.toInt(work[0]))));
			Serializer.c = AScomp.toUint(work[0]) + 2u;
			result = new ArrayList();
			// Entries come as key/value pairs; the list is padded with nulls so each value can be
			// stored at its key's index even when earlier keys are missing.
			for (uint i = 0u; i < AScomp.toInt(work[1]); i += 1u)
			{
				object index = Serializer.unserialize_internal(data);
				object value = Serializer.unserialize_internal(data);
				int position = AScomp.toInt(index);
				ArrayList list = result as ArrayList;
				while (list.Count <= position)
				{
					list.Add(null);
				}
				if (position >= 0)
				{
					list[position] = value;
				}
				// A negative or non-int key marks the array as sparse, and a negative key's value
				// is not stored.
				if (!(index is int) || position < 0)
				{
					isDense = false;
				}
			}
			if (isDense)
			{
				work.Add(new ArrayList());
				for (uint i = 0u; i < (result as ArrayList).Count; i += 1u)
				{
					pos = AScomp.toUint((work[2] as ArrayList).Count);
					while (i > pos)
					{
						(work[2] as ArrayList).Add(null);
						pos += 1u;
					}
					(work[2] as ArrayList).Add((result as ArrayList)[AScomp.toInt(i)]);
				}
				result = work[2];
			}
			// Skips the closing '}'.
			Serializer.c += 1u;
			break;
		case "O":
			// Reads the class name between the quotes and moves past the closing quote and colon,
			// then reads the entry count up to the next ':' and skips ":{".
			pos = AScomp.toUint(AScomp.indexOf(data, "\"", AScomp.toInt(Serializer.c))) + 1u;
			Serializer.c = AScomp.toUint(AScomp.indexOf(data, "\"", AScomp.toInt(pos)));
			string className = AScomp.substring(data, AScomp.toInt(pos), AScomp.toInt(Serializer.c));
			work.Add(className);
			Serializer.c += 2u;
			count = Serializer.c;
			Serializer.c = AScomp.toUint(AScomp.indexOf(data, ":", AScomp.toInt(count)));
			count = AScomp.toUint(AScomp.substring(data, AScomp.toInt(count), AScomp.toInt(Serializer.c)));
			Serializer.c += 2u;
			result = new Hashtable();
			while (count > 0u)
			{
				object key = Serializer.unserialize_internal(data);
				object value = Serializer.unserialize_internal(data);
				// Entries with a null key are still read, keeping the cursor in step, but not
				// stored.
				if (key != null)
				{
					(result as Hashtable)[key] = value;
				}
				count -= 1u;
			}
			Serializer.c += 1u;
			break;
		}
		return result;
	}

	/// <summary>
	/// Counts chars of the string body until their UTF-8 sizes reach size bytes. The body starts at
	/// from + 4 + the digit count of size, skipping "s:", the length and ":\"", so from 0 with size
	/// 2 it starts at 5.
	/// </summary>
	private static int _calcUtf8StrLength(string data, uint from, uint size)
	{
		uint charCount = 0u;
		uint position = from + 4u + AScomp.toUint(size.ToString().Length);
		uint charSize = 0u;
		uint byteCount = 0u;
		while (byteCount < size)
		{
			charSize = Serializer._codeUtf8Size(AScomp.charCodeAt(data, AScomp.toInt(position)));
			position += 1u;
			charCount += 1u;
			byteCount += charSize;
		}
		return AScomp.toInt(charCount);
	}

	private static uint _calcUtf8StrSize(string str)
	{
		uint size = 0u;
		for (uint i = 0u; i < str.Length; i += 1u)
		{
			uint charSize = Serializer._codeUtf8Size(AScomp.charCodeAt(str, AScomp.toInt(i)));
			size += charSize;
		}
		return size;
	}

	/// <summary>
	/// Byte width of a code point under the original UTF-8 scheme of up to six bytes. UTF-16
	/// surrogate halves each count as 2, so a pair counts the 4 bytes of its code point.
	/// </summary>
	private static uint _codeUtf8Size(uint code)
	{
		uint result;
		if (code <= 127u)
		{
			result = 1u;
		}
		else if (code <= 2047u || (code >= 55296u && code <= 57343u))
		{
			result = 2u;
		}
		else if (code <= 65535u)
		{
			result = 3u;
		}
		else if (code <= 2097151u)
		{
			result = 4u;
		}
		else if (code <= 67108863u)
		{
			result = 5u;
		}
		else
		{
			result = 6u;
		}
		return result;
	}
}
