// SQL Server stand-in (see Program.cs): reading and writing the TDS 7.4 messages that SqlClient exchanges.
using System.Globalization;
using System.Text;

namespace SqlServerStandIn;

/// <summary>A column of a result, a parameter's type, or a bulk-load column: TDS type code and length.</summary>
sealed class Col
{
	public string Name = "", Table, BaseName;
	public byte Code;
	public int Len;
	public bool Nullable = true, Identity, Key;
}

/// <summary>Reads one client message.</summary>
sealed class TdsReader(byte[] data)
{
	public int Pos;
	public bool More => Pos < data.Length;
	public byte Peek => data[Pos];
	public byte Byte() => data[Pos++];
	public int UShort() { Pos += 2; return BitConverter.ToUInt16(data, Pos - 2); }
	public int Int() { Pos += 4; return BitConverter.ToInt32(data, Pos - 4); }
	public long Long() { Pos += 8; return BitConverter.ToInt64(data, Pos - 8); }
	public byte[] Bytes(int n) { Pos += n; return data[(Pos - n)..Pos]; }
	public string Ucs2(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
	public string BVarChar() => Ucs2(Byte());

	public void SkipAllHeaders() { int start = Pos; Pos = start + Int(); }

	/// <summary>TYPE_INFO as SqlClient writes it for parameters and bulk-load columns.</summary>
	public Col Type()
	{
		var c = new Col { Code = Byte() };
		switch (c.Code)
		{
			case 0x26: case 0x68: case 0x6D: case 0x6F: c.Len = Byte(); break;	// INTN BITN FLTN DATETIMN
			case 0xE7: c.Len = UShort(); Pos += 5; break;						// NVARCHAR, collation
			case 0x63: c.Len = Int(); Pos += 5; break;							// NTEXT, collation
			// Types other than these six are refused with an error, whereas SQL Server accepts
			// every TDS type in parameters and bulk-load columns.
			default: throw new NotSupportedException($"TDS type 0x{c.Code:X2}");
		}
		return c;
	}

	public object Value(Col c)
	{
		if (c.Code == 0xE7)
		{
			byte[] b = c.Len == 0xFFFF ? Plp() : UShortBytes();
			return b == null ? DBNull.Value : Encoding.Unicode.GetString(b);
		}
		if (c.Code == 0x63)
		{
			int n = Int();
			return n < 0 ? DBNull.Value : Encoding.Unicode.GetString(Bytes(n));
		}
		int len = Byte();
		if (len == 0)
			return DBNull.Value;
		switch (c.Code)
		{
			case 0x68: return Byte() != 0;
			case 0x6D: return len == 4 ? BitConverter.ToSingle(Bytes(4)) : BitConverter.ToDouble(Bytes(8));
			case 0x6F:
				if (len == 4)
					return new DateTime(1900, 1, 1).AddDays(UShort()).AddMinutes(UShort());
				return new DateTime(1900, 1, 1).AddDays(Int()).AddMilliseconds(Math.Round((uint)Int() / 0.3));
			default: return len == 1 ? Byte() : len == 2 ? (short)UShort() : len == 4 ? Int() : Long();
		}
	}

	byte[] UShortBytes()
	{
		int n = UShort();
		return n == 0xFFFF ? null : Bytes(n);
	}

	byte[] Plp()
	{
		if (Long() == -1)
			return null;
		var ms = new MemoryStream();
		for (int n = Int(); n > 0; n = Int())
			ms.Write(Bytes(n));
		return ms.ToArray();
	}
}

/// <summary>Builds the tokens of one server response.</summary>
sealed class TdsWriter
{
	static readonly byte[] Collation = [0x04, 0x08, 0xD0, 0x00, 0x00];	// Chinese_PRC_CI_AS
	readonly MemoryStream ms = new();
	readonly BinaryWriter w;
	int lastDone = -1;

	public TdsWriter() => w = new BinaryWriter(ms);

	public byte[] Take()
	{
		if (lastDone < 0)
			Done(0xFD, 0, 0, 0);
		byte[] b = ms.ToArray();
		ms.SetLength(0);
		lastDone = -1;
		return b;
	}

	void Ucs2(string s) => w.Write(Encoding.Unicode.GetBytes(s));
	void BVarChar(string s) { w.Write((byte)s.Length); Ucs2(s); }
	void UsVarChar(string s) { w.Write((ushort)s.Length); Ucs2(s); }

	int Begin(byte token)
	{
		w.Write(token);
		w.Write((ushort)0);
		return (int)ms.Position;
	}

	void End(int start)
	{
		long end = ms.Position;
		ms.Position = start - 2;
		w.Write((ushort)(end - start));
		ms.Position = end;
	}

	/// <summary>PRELOGIN answer: VERSION 15.0.2000, ENCRYPTION not supported, INSTOPT 0, MARS off.</summary>
	public static readonly byte[] PreLogin = [0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF,
		15, 0, 0x07, 0xD0, 0, 0, 2, 0, 0];

	public void Login(string database, int packetSize)
	{
		EnvChange(1, database, "");
		int at = Begin(0xE3);
		w.Write((byte)7);
		w.Write((byte)5);
		w.Write(Collation);
		w.Write((byte)0);
		End(at);
		// The packet size sent as both new and old value is the one passed in, whatever size the
		// client asked for in its login, whereas SQL Server works with the size the client
		// requested.
		EnvChange(4, packetSize.ToString(CultureInfo.InvariantCulture), packetSize.ToString(CultureInfo.InvariantCulture));
		at = Begin(0xAD);
		w.Write((byte)1);
		w.Write(new byte[] { 0x74, 0, 0, 4 });
		BVarChar("Microsoft SQL Server");
		w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
		End(at);
	}

	void EnvChange(byte type, string newValue, string oldValue)
	{
		int at = Begin(0xE3);
		w.Write(type);
		BVarChar(newValue);
		BVarChar(oldValue);
		End(at);
	}

	/// <summary>ENVCHANGE for a transaction begun (8), committed (9) or rolled back (10).</summary>
	public void Transaction(byte type, long descriptor)
	{
		int at = Begin(0xE3);
		w.Write(type);
		if (type != 8)
			w.Write((byte)0);
		w.Write((byte)8);
		w.Write(descriptor);
		if (type == 8)
			w.Write((byte)0);
		End(at);
	}

	/// <summary>DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF); the one before it gets DONE_MORE.</summary>
	public void Done(byte token, int status, int command, long count)
	{
		if (lastDone >= 0)
			ms.GetBuffer()[lastDone] |= 0x01;
		w.Write(token);
		lastDone = (int)ms.Position;
		w.Write((ushort)status);
		w.Write((ushort)command);
		w.Write(count);
	}

	public void Error(string message)
	{
		int at = Begin(0xAA);
		// Every error goes out as number 50000, state 1 and class 16, while SQL Server sends each
		// error's own number, state and severity.
		w.Write(50000);
		w.Write((byte)1);
		w.Write((byte)16);
		UsVarChar(message);
		BVarChar("");
		BVarChar("");
		w.Write(1);
		End(at);
	}

	public void ReturnStatus(int status)
	{
		w.Write((byte)0x79);
		w.Write(status);
	}

	public void ReturnValue(int ordinal, Col c, object value)
	{
		w.Write((byte)0xAC);
		w.Write((ushort)ordinal);
		BVarChar(c.Name);
		w.Write((byte)1);
		w.Write(0);
		w.Write((ushort)0);
		TypeInfo(c);
		Value(c, value);
	}

	public void ColMetadata(List<Col> cols, bool browse)
	{
		w.Write((byte)0x81);
		w.Write((ushort)cols.Count);
		foreach (Col c in cols)
		{
			w.Write(0);
			w.Write((ushort)((c.Nullable ? 0x01 : 0) | (c.Table != null ? 0x08 : 0) | (c.Identity ? 0x10 : 0)));
			TypeInfo(c);
			BVarChar(c.Name);
		}
		if (!browse)
			return;
		List<string> tables = cols.Where(c => c.Table != null).Select(c => c.Table).Distinct().ToList();
		int at = Begin(0xA4);
		foreach (string t in tables)
		{
			w.Write((byte)1);
			UsVarChar(t);
		}
		End(at);
		at = Begin(0xA5);
		for (int i = 0; i < cols.Count; i++)
		{
			Col c = cols[i];
			bool renamed = c.BaseName != null && c.BaseName != c.Name;
			w.Write((byte)(i + 1));
			w.Write((byte)(tables.IndexOf(c.Table) + 1));
			w.Write((byte)((c.Table == null ? 0x04 : 0) | (c.Key ? 0x08 : 0) | (renamed ? 0x20 : 0)));
			if (renamed)
				BVarChar(c.BaseName);
		}
		End(at);
	}

	public void Row(List<Col> cols, object[] values)
	{
		w.Write((byte)0xD1);
		for (int i = 0; i < cols.Count; i++)
			Value(cols[i], values[i]);
	}

	void TypeInfo(Col c)
	{
		w.Write(c.Code);
		if (c.Code == 0xE7)
		{
			w.Write((ushort)c.Len);
			w.Write(Collation);
		}
		else
			w.Write((byte)c.Len);
	}

	void Value(Col c, object v)
	{
		bool isNull = v is null or DBNull;
		if (c.Code == 0xE7)
		{
			if (isNull)
			{
				w.Write((ushort)0xFFFF);
				return;
			}
			byte[] b = Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
			w.Write((ushort)b.Length);
			w.Write(b);
			return;
		}
		w.Write((byte)(isNull ? 0 : c.Len));
		if (isNull)
			return;
		switch (c.Code)
		{
			case 0x68: w.Write((byte)(Convert.ToBoolean(v) ? 1 : 0)); break;
			case 0x6D: w.Write(Convert.ToDouble(v)); break;
			case 0x6F:
				DateTime d = Convert.ToDateTime(v);
				w.Write((d.Date - new DateTime(1900, 1, 1)).Days);
				w.Write((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
				break;
			default:
				if (c.Len == 8)
					w.Write(Convert.ToInt64(v));
				else
					w.Write(Convert.ToInt32(v));
				break;
		}
	}
}
