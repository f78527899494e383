/*
 * Converts trees of Hashtable and ArrayList holding ints, doubles, bools and strings into a
 * big-endian tagged binary form in a ByteArray, and back again. Each value starts with a type
 * byte. Arrays store a count followed by index and value pairs. Objects store a count followed by
 * name and value pairs. Both kinds nest by recursion through _writeSerialize and _readDeserialize.
 * When bInstertDummy is set, each Hashtable may gain one extra entry with an empty name that holds
 * BinSerDummy filler. Deserialization drops that entry, so the filler changes the bytes but not
 * the decoded tree.
 */
using System.Collections;

public class BinSerializer
{
	public BinSerializer()
	{
	}

	public static ByteArray serialize(object data, bool bInstertDummy = false)
	{
		ByteArray out_ = new ByteArray();
		out_.endian = "bigEndian";

		_writeSerialize(out_, data, bInstertDummy); // serialize
		// Rewinds the buffer so the caller reads the encoded data from its first byte.
		out_.position = 0;

		return out_;
	}

	public static object deserialize(ByteArray data, uint pos = 0)
	{
		data.endian = "bigEndian";
		// pos lets the caller start reading after leading bytes; only one top-level value is read.
		data.position = pos;

		return _readDeserialize(data); // deserialize
	}

	private static ByteArray _writeSerialize(ByteArray out_, object val, bool bInstertDummy)
	{
		if (val == null)
		{
			out_.writeByte(0);// TYPE_NULL
		}
		else if (val is BinSerDummy)
		{
			out_.writeByte(255);// TYPE_DUMMY
			(val as BinSerDummy).writeByteArray(out_);
		}
		else if (val is int)
		{
			out_.writeByte(2);// TYPE_INTEGER
			out_.writeInt(AScomp.toInt(val));
		}
		else if (val is uint)
		{
			out_.writeByte(2);// TYPE_INTEGER
			// uint shares the integer tag and the 4-byte int field, so it reads back as int.
			out_.writeInt(AScomp.toInt(val));
		}
		else if (val is double)
		{
			out_.writeByte(3);// TYPE_DOUBLE
			out_.writeDouble(AScomp.toDouble(val));
		}
		else if (val is float)
		{
			// float is widened and shares the double tag, so it reads back as double.
			out_.writeByte(3);// TYPE_DOUBLE
			out_.writeDouble(AScomp.toDouble(val));
		}
		else if (val is bool)
		{
			out_.writeByte(4);// TYPE_BOOLEAN
			out_.writeBoolean(System.Convert.ToBoolean(val));
		}
		else if (val is string)
		{
			out_.writeByte(5);// TYPE_STRING
			out_.writeUTF((string)val);
		}
		else if (val is ArrayList)
		{
			out_.writeByte(6);// TYPE_ARRAY
			// Reserves four bytes for the element count, then patches it once the elements are
			// written, and restores the position so writing continues after the array.
			uint count_pos = out_.position;
			out_.writeUnsignedInt(0);	// reserve
			uint total = 0;

			for (int i = 0; i < (val as ArrayList).Count; i++)
			{
				// Each element is preceded by its index, which the reader passes to
				// ArrayList.Insert.
				out_.writeUnsignedInt(AScomp.toUint(i));
				_writeSerialize(out_, (val as ArrayList)[i], bInstertDummy);
				total++;
			}

			uint cur_pos = out_.position;
			out_.position = count_pos;
			out_.writeUnsignedInt(total);
			out_.position = cur_pos;
		}
		else if (val is Hashtable)
		{
			out_.writeByte(1);// TYPE_OBJECT
			System.Collections.ICollection keys = null;

			uint total = AScomp.toUint((val as Hashtable).Count);
			keys = (val as Hashtable).Keys;

			// dummy
			BinSerDummy dummy = null;
			uint dummyPos = 0;

			if (bInstertDummy)
			{
				// Dummy を AES暗号前に挿入する。（bFmt=true）
				// この処理自体は攻撃する側から見れば
				// size 分の 0-2^8 のデータとみなせるので無効な行為であり無意味だが、攻撃を避ける。
				int size = AScomp.toInt(UnityEngine.Random.value * 8f);

				if (size > 0)
				{
					dummy = new BinSerDummy();
					dummy.createRandomData(AScomp.toUint(size));
					// The dummy goes at a random key slot between 0 and half the key count; for
					// example, 6 keys give slot 0 to 3. A size of 0 adds no dummy.
					dummyPos = AScomp.toUint(AScomp.toInt(UnityEngine.Random.value * (total / 2)));
					total++;
				}
			}

			// The count already includes the dummy, so the reader's loop also reads and discards
			// that entry.
			out_.writeUnsignedInt(total);

			uint ct = 0;
			foreach (string key in keys)
			{
				// 暗号の直前にdummyを挿入。（上記理由と同様）
				if (dummy != null && ct == dummyPos)
				{
					// The dummy's name is empty; the reader skips the dummy before storing
					// anything, so the empty name never reaches the result.
					out_.writeUTF(string.Empty);
					_writeSerialize(out_, dummy, bInstertDummy);
					dummy = null;
				}

				out_.writeUTF(key);
				_writeSerialize(out_, (val as Hashtable)[key], bInstertDummy);
				ct++;
			}

			// Writes the dummy when the loop never reaches dummyPos, as with an empty Hashtable,
			// so the entry counted in total is always present.
			if (dummy != null)
			{
				out_.writeUTF(string.Empty);
				_writeSerialize(out_, dummy, bInstertDummy);
			}
		}
		else
		{
			// Any other type, such as long or a custom class, is written as null.
			out_.writeByte(0);	// TYPE_NULL
		}

		return out_;
	}

	private static object _readDeserialize(ByteArray data)
	{
		object ret = null;
		bool bInvalid = false;
		// Masking gives a value from 0 to 255, so the dummy tag 255 matches whatever sign readByte
		// uses.
		int type = data.readByte() & 0xFF;

		switch (type)
		{
			case 0:	// TYPE_NULL
				ret = null;
				break;
			case 2:	// TYPE_INTEGER
				ret = data.readInt();
				break;
			case 3:	// TYPE_DOUBLE
				ret = data.readDouble();
				break;
			case 4:	// TYPE_BOOLEAN
				ret = data.readBoolean();
				break;
			case 5:	// TYPE_STRING
				ret = data.readUTF();
				break;
			case 6: // TYPE_ARRAY
			{
				ArrayList arr = new ArrayList();
				uint total = data.readUnsignedInt();

				for (; total > 0; --total)
				{
					uint index = data.readUnsignedInt();
					object tmp = _readDeserialize(data);

					// ダミーは無視
					if(tmp != null && tmp is BinSerDummy) continue;

					// The writer emits indices 0, 1, 2 and so on in order, so each Insert appends;
					// an index past the current count makes ArrayList.Insert throw.
					arr.Insert((int)index, tmp);
				}
				ret = arr;
				break;
			}
			case 1:	// TYPE_OBJECT
			{
				ret = new Hashtable();
				Hashtable hash = (ret as Hashtable);
				uint total = data.readUnsignedInt();

				for (; total > 0; --total)
				{
					string name = data.readUTF();
					object tmp = _readDeserialize(data);

					// ダミーは無視
					if(tmp != null && tmp is BinSerDummy) continue;

					hash[name] = tmp;
				}
				break;
			}
			case 255:	// TYPE_DUMMY
			{
				BinSerDummy dummy = new BinSerDummy();
				dummy.readByteArray(data);
				ret = dummy;
				break;
			}
			default:
			{
				bInvalid = true;
				break;
			}
		}

		// An unknown tag, such as 7, stops decoding with an exception instead of returning partial
		// data.
		if(bInvalid)throw new System.Exception("IOError:invalid data type in deserialize.");

		return ret;
	}
}

/// <summary>
/// Filler value whose encoded form is a 16-bit count followed by that many bytes.
/// </summary>
internal class BinSerDummy
{
	public BinSerDummy(){
		_aData = new ArrayList();
	}

	protected ArrayList _aData;
	public uint m_size{ get{ return AScomp.toUint(_aData.Count); } }

	// クリア
	public void clear(){
		_aData.Clear();
	}

	// ダミーのデータを生成してセットする
	public void createRandomData(uint size){
		clear();
		for(uint i = 0; i < size; i ++){
			// Every filler byte is 128; only the length varies.
			_aData.Add(128);
		}
	}

	public void readByteArray(ByteArray data)
	{
		clear();
		uint count = data.readUnsignedShort();
		for(uint i = 0; i < count; i ++){
			_aData.Add(data.readUnsignedByte());
		}
	}

	public void writeByteArray(ByteArray data)
	{
		// The count is masked to 16 bits to fit the short count field, and only that many bytes
		// are written.
		uint count = m_size & 0xFFFF;
		data.writeShort(AScomp.toInt(count)); // count
		for (uint i = 0; i < count; ++i)
		{
			data.writeByte(AScomp.toInt(_aData[AScomp.toInt(i)]));
		}
	}
}
