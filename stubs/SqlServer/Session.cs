// SQL Server stand-in (see Program.cs): one client connection, its requests and their PostgreSQL statements.
using System.Data;
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn;

sealed class Session(TcpClient client, string pgConnectionString)
{
	const int PacketSize = 4096;
	static readonly Regex SetOption = new(@"\bSET\s+(FMTONLY|NO_BROWSETABLE)\s+(ON|OFF)\b\s*;?", RegexOptions.IgnoreCase);
	static readonly Regex InsertBulk = new(@"^\s*insert\s+bulk\s+([^\s(]+)", RegexOptions.IgnoreCase);
	static readonly Regex TableCollations = new(@"^\s*exec\s+\S*sp_tablecollations_100\s+N?'(.*)'", RegexOptions.IgnoreCase);
	static readonly Regex InsertWithoutInto = new(@"^\s*insert\s+(?!into\b)", RegexOptions.IgnoreCase);
	const string CollationsSql = "select ordinal_position::int as colid, column_name::text as name, null::text as tds_collation,"
		+ " case when data_type in ('text', 'character varying') then 'Chinese_PRC_CI_AS' end as collation"
		+ " from information_schema.columns where table_name = $1 order by ordinal_position";

	readonly NetworkStream net = client.GetStream();
	readonly TdsWriter w = new();
	NpgsqlConnection pg;
	NpgsqlTransaction tx;
	long txCount;
	bool fmtOnly, browse;
	string bulkTable;

	public void Run()
	{
		try
		{
			while (true)
			{
				(byte type, byte status, byte[] data) = Receive();
				if ((status & 0x18) != 0)
					fmtOnly = browse = false;	// a pooled connection's reset
				if (type == 18)
				{
					Send(TdsWriter.PreLogin);
					continue;
				}
				var r = new TdsReader(data);
				try
				{
					switch (type)
					{
						case 16: Login(r); break;
						case 1: r.SkipAllHeaders(); Batch(r.Ucs2((data.Length - r.Pos) / 2), [], 0xFD); break;
						case 3: r.SkipAllHeaders(); Rpc(r); break;
						case 14: r.SkipAllHeaders(); Transaction(r); break;
						case 7: BulkLoad(r); break;
						// An attention is answered at once with a DONE carrying the attention flag
						// and nothing is cancelled, unlike SQL Server, which stops the running
						// request.
						case 6: w.Done(0xFD, 0x20, 0, 0); break;
					}
				}
				catch (Exception e) when (e is not IOException)
				{
					Fail(e, 0xFD);
				}
				Send(w.Take());
			}
		}
		catch (Exception e) when (e is IOException or SocketException)
		{
		}
		finally
		{
			pg?.Dispose();
			client.Dispose();
		}
	}

	(byte, byte, byte[]) Receive()
	{
		var ms = new MemoryStream();
		byte type = 0, status = 0;
		for (bool first = true; ; first = false)
		{
			byte[] h = ReadExact(8);
			if (first)
				(type, status) = (h[0], h[1]);
			ms.Write(ReadExact((h[2] << 8 | h[3]) - 8));
			if ((h[1] & 0x01) != 0)
				return (type, status, ms.ToArray());
		}
	}

	byte[] ReadExact(int n)
	{
		var b = new byte[n];
		net.ReadExactly(b);
		return b;
	}

	void Send(byte[] payload)
	{
		byte id = 1;
		for (int at = 0; ; at += PacketSize - 8)
		{
			int n = Math.Min(PacketSize - 8, payload.Length - at);
			bool last = at + n >= payload.Length;
			net.Write([4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0]);
			net.Write(payload, at, n);
			if (last)
				return;
		}
	}

	void Fail(Exception e, byte token)
	{
		Console.WriteLine(e.Message);
		w.Error(e is PostgresException p ? p.MessageText : e.Message);
		w.Done(token, 0x02, 0, 0);
	}

	void Login(TdsReader r)
	{
		r.Pos = 68;
		int at = r.UShort(), length = r.UShort();
		r.Pos = at;
		string database = r.Ucs2(length);
		pg = new NpgsqlConnection(pgConnectionString);
		pg.Open();
		w.Login(database, PacketSize);
		w.Done(0xFD, 0, 0, 0);
	}

	void Transaction(TdsReader r)
	{
		switch (r.UShort())
		{
			case 5:
				tx = pg.BeginTransaction();
				w.Transaction(8, ++txCount);
				break;
			case 7:
				tx?.Commit();
				tx = null;
				w.Transaction(9, txCount);
				break;
			case 8:
				tx?.Rollback();
				tx = null;
				w.Transaction(10, txCount);
				break;
		}
		w.Done(0xFD, 0, 0, 0);
	}

	/// <summary>RPC requests: sp_executesql, or a stored procedure called by name.</summary>
	void Rpc(TdsReader r)
	{
		while (r.More)
		{
			int length = r.UShort();
			// Only procedure ID 10, sp_executesql, is recognized among the numbered procedures;
			// any other ID gives an empty name, whereas SQL Server runs each of them, such as
			// sp_prepare.
			string name = length == 0xFFFF ? (r.UShort() == 10 ? "sp_executesql" : "") : r.Ucs2(length);
			r.UShort();
			var prms = new List<(Col Col, object Value, bool Output)>();
			while (r.More && r.Peek is not (0x80 or 0xFE or 0xFF))
			{
				string parameter = r.BVarChar();
				bool output = (r.Byte() & 0x01) != 0;
				Col c = r.Type();
				c.Name = parameter;
				prms.Add((c, r.Value(c), output));
			}
			if (r.More)
				r.Byte();
			if (name == "sp_executesql")
			{
				// SET options inside sp_executesql last until it ends, as in SQL Server
				(bool, bool) outside = (fmtOnly, browse);
				Batch((string)prms[0].Value, prms.Skip(2).Select(p => (p.Col.Name, p.Value)).ToList(), 0xFF);
				(fmtOnly, browse) = outside;
				w.ReturnStatus(0);
				w.Done(0xFE, 0, 0, 0);
				continue;
			}
			string call = "call " + name + "(" + string.Join(", ", prms.Select((p, i) => p.Col.Name.TrimStart('@') + " => $" + (i + 1))) + ")";
			try
			{
				using NpgsqlCommand cmd = Command(call, prms.Select(p => p.Value));
				using NpgsqlDataReader rd = cmd.ExecuteReader();
				bool row = rd.Read();
				// The return status is always 0 here, while SQL Server sends the value the
				// procedure returned.
				w.ReturnStatus(0);
				for (int i = 0; i < prms.Count; i++)
					if (prms[i].Output)
						w.ReturnValue(i, prms[i].Col, row ? rd[prms[i].Col.Name.TrimStart('@').ToLowerInvariant()] : DBNull.Value);
				w.Done(0xFE, 0, 0, 0);
			}
			catch (Exception e)
			{
				Fail(e, 0xFE);
			}
		}
	}

	/// <summary>SQL text: SET FMTONLY / NO_BROWSETABLE switch the session's state, the rest runs statement by statement.</summary>
	void Batch(string sql, List<(string Name, object Value)> prms, byte token)
	{
		int at = 0;
		foreach (Match m in SetOption.Matches(sql))
		{
			if (!Statements(sql[at..m.Index], prms, token))
				return;
			bool on = m.Groups[2].Value.Equals("ON", StringComparison.OrdinalIgnoreCase);
			if (m.Groups[1].Value.Equals("FMTONLY", StringComparison.OrdinalIgnoreCase))
				fmtOnly = on;
			else
				browse = on;
			at = m.Index + m.Length;
		}
		Statements(sql[at..], prms, token);
	}

	bool Statements(string sql, List<(string Name, object Value)> prms, byte token)
	{
		int start = 0;
		for (int i = 0; i <= sql.Length; i++)
		{
			if (i < sql.Length && sql[i] == '\'')
				i = LiteralEnd(sql, i);
			else if (i == sql.Length || sql[i] == ';')
			{
				string statement = sql[start..i];
				start = i + 1;
				if (statement.Trim().Length > 0 && !Execute(statement, prms, token))
					return false;
			}
		}
		return true;
	}

	bool Execute(string statement, List<(string Name, object Value)> prms, byte token)
	{
		Match m = InsertBulk.Match(statement);
		if (m.Success)
		{
			bulkTable = TableName(m.Groups[1].Value);
			w.Done(token, 0, 0, 0);
			return true;
		}
		List<object> values;
		string sql;
		m = TableCollations.Match(statement);
		if (m.Success)
		{
			sql = CollationsSql;
			values = [TableName(m.Groups[1].Value)];
		}
		else
			sql = Translate(statement, prms, out values);
		try
		{
			using NpgsqlCommand cmd = Command(sql, values);
			using NpgsqlDataReader rd = cmd.ExecuteReader((fmtOnly ? CommandBehavior.SchemaOnly : 0) | (browse ? CommandBehavior.KeyInfo : 0));
			if (rd.FieldCount == 0)
			{
				w.Done(token, fmtOnly ? 0 : 0x10, 0, Math.Max(rd.RecordsAffected, 0));
				return true;
			}
			List<Col> cols = Columns(rd);
			w.ColMetadata(cols, browse);
			var row = new object[cols.Count];
			long count = 0;
			while (rd.Read())
			{
				rd.GetValues(row);
				w.Row(cols, row);
				count++;
			}
			w.Done(token, 0x10, 0xC1, count);
			return true;
		}
		catch (Exception e)
		{
			Fail(e, token);
			return false;
		}
	}

	/// <summary>
	/// The T-SQL that PostgreSQL reads otherwise: [names] become quoted names folded as PostgreSQL folds
	/// unquoted ones, @@trancount the session's value, @parameters positional ones, and insert gets its into.
	/// </summary>
	string Translate(string statement, List<(string Name, object Value)> prms, out List<object> values)
	{
		var sql = new StringBuilder();
		var names = new List<string>();
		values = [];
		for (int i = 0; i < statement.Length; i++)
		{
			char ch = statement[i];
			if (ch == '\'')
			{
				int end = LiteralEnd(statement, i);
				sql.Append(statement, i, end - i + 1);
				i = end;
			}
			else if (ch == '[')
			{
				int end = statement.IndexOf(']', i);
				sql.Append('"').Append(Fold(statement[(i + 1)..end])).Append('"');
				i = end;
			}
			else if (ch == '@')
			{
				int end = i + 1;
				while (end < statement.Length && (char.IsLetterOrDigit(statement[end]) || statement[end] is '_' or '@'))
					end++;
				string name = statement[i..end];
				i = end - 1;
				if (name.Equals("@@trancount", StringComparison.OrdinalIgnoreCase))
				{
					// @@trancount becomes only 0 or 1, depending on whether a PostgreSQL
					// transaction is open, whereas SQL Server counts nested transactions.
					sql.Append(tx == null ? '0' : '1');
					continue;
				}
				int n = names.FindIndex(x => x.Equals(name, StringComparison.OrdinalIgnoreCase));
				if (n < 0)
				{
					names.Add(name);
					values.Add(prms.Find(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase)).Value);
					n = names.Count - 1;
				}
				sql.Append('$').Append(n + 1);
			}
			else
				sql.Append(ch);
		}
		return InsertWithoutInto.Replace(sql.ToString(), "insert into ", 1);
	}

	static int LiteralEnd(string sql, int start)
	{
		for (int i = start + 1; i < sql.Length; i++)
			if (sql[i] == '\'')
			{
				if (i + 1 < sql.Length && sql[i + 1] == '\'')
					i++;
				else
					return i;
			}
		return sql.Length - 1;
	}

	static string Fold(string name) => string.Concat(name.Select(c => c is >= 'A' and <= 'Z' ? (char)(c + 32) : c));

	static string TableName(string name) => Fold(name[(name.LastIndexOf('.') + 1)..].Trim('[', ']', '"'));

	/// <summary>Parameters go as untyped text, so that PostgreSQL converts them as SQL Server converts its own.</summary>
	NpgsqlCommand Command(string sql, IEnumerable<object> values)
	{
		var cmd = new NpgsqlCommand(sql, pg, tx);
		foreach (object v in values)
			cmd.Parameters.Add(new NpgsqlParameter
			{
				NpgsqlDbType = NpgsqlDbType.Unknown,
				Value = v switch
				{
					null or DBNull => DBNull.Value,
					DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
					bool b => b ? "true" : "false",
					IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
					_ => v.ToString(),
				},
			});
		return cmd;
	}

	List<Col> Columns(NpgsqlDataReader rd)
	{
		var schema = browse ? rd.GetColumnSchema() : null;
		var cols = new List<Col>();
		for (int i = 0; i < rd.FieldCount; i++)
		{
			Type t = rd.GetFieldType(i);
			// Columns of a type not listed below go out as nvarchar of 8000 bytes, and decimal and
			// float columns go out as 8-byte float, whereas SQL Server sends each column's own
			// type.
			var c = new Col { Name = rd.GetName(i), Code = 0xE7, Len = 8000 };
			if (t == typeof(int) || t == typeof(short) || t == typeof(long))
				(c.Code, c.Len) = (0x26, 4);
			else if (t == typeof(bool))
				(c.Code, c.Len) = (0x68, 1);
			else if (t == typeof(double) || t == typeof(float) || t == typeof(decimal))
				(c.Code, c.Len) = (0x6D, 8);
			else if (t == typeof(DateTime))
				(c.Code, c.Len) = (0x6F, 8);
			if (schema != null)
			{
				var s = schema[i];
				c.Table = s.BaseTableName;
				c.BaseName = s.BaseColumnName;
				c.Key = s.IsKey == true;
				c.Identity = s.IsAutoIncrement == true;
				c.Nullable = s.AllowDBNull != false;
				if (c.Code == 0xE7 && s.ColumnSize is > 0 and <= 4000)
					c.Len = s.ColumnSize.Value * 2;
			}
			cols.Add(c);
		}
		return cols;
	}

	/// <summary>SqlBulkCopy's rows, after its insert bulk statement named the table.</summary>
	void BulkLoad(TdsReader r)
	{
		r.Byte();
		var cols = new List<Col>();
		for (int i = r.UShort(); i > 0; i--)
		{
			r.Int();
			r.UShort();
			Col c = r.Type();
			c.Name = r.BVarChar();
			cols.Add(c);
		}
		string sql = "insert into \"" + bulkTable + "\" (" + string.Join(", ", cols.Select(c => "\"" + Fold(c.Name) + "\""))
			+ ") values (" + string.Join(", ", cols.Select((c, i) => "$" + (i + 1))) + ")";
		long count = 0;
		for (; r.Peek == 0xD1; count++)
		{
			r.Byte();
			using NpgsqlCommand cmd = Command(sql, cols.Select(r.Value).ToList());
			// Each bulk row is a separate insert, and options written in the insert bulk
			// statement, such as CHECK_CONSTRAINTS or TABLOCK, are ignored, while SQL Server
			// applies them.
			cmd.ExecuteNonQuery();
		}
		w.Done(0xFD, 0x10, 0, count);
	}
}
