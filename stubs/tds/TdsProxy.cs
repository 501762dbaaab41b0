// A stand-in for SQL Server that hands statements to PostgreSQL. It listens on 127.0.0.1 (port from
// the command line, default 1433), speaks TDS 7.4 to System.Data.SqlClient without encryption
// (pre-login, login, SQL batch, attention, begin/commit/rollback of a transaction) and runs each
// batch through Npgsql on one fixed PostgreSQL database. It rewrites only the T-SQL that PostgreSQL
// lacks: [name] and bare identifiers become
// "name" (SQL Server keeps the case of names, so the rows come back with the same column names),
// the trailing comma before ")" of CREATE TABLE is dropped, SmallDateTime/DateTime become timestamp
// and [INFORMATION_SCHEMA].[TABLES] lists the user tables. Rows, counts and errors are the engine's,
// but a CREATE TABLE with no columns is refused, as SQL Server does.
// Usage: TdsProxy [port] [Npgsql connection string]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Npgsql;

namespace TdsProxy
{
	class Program
	{
		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
			string pgCon = args.Length > 1 ? args[1] : "Host=127.0.0.1;Port=5432;Username=postgres;Database=postgres";
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("TdsProxy: 127.0.0.1:" + port + " -> " + pgCon);
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(() => new Session(client, pgCon).Run()) { IsBackground = true }.Start();
			}
		}
	}

	class Session
	{
		// TDS packet types and DONE status bits
		const byte PktBatch = 1, PktReply = 4, PktAttention = 6, PktTransMgr = 14, PktLogin = 16, PktPrelogin = 18;
		const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
		static readonly byte[] collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
		static readonly DateTime day0 = new DateTime(1900, 1, 1);

		TcpClient client;
		NetworkStream ns;
		string pgCon;
		NpgsqlConnection pg;
		int packetSize = 4096;
		MemoryStream outBuf = new MemoryStream();
		BinaryWriter w;

		public Session(TcpClient client, string pgCon)
		{
			this.client = client;
			this.ns = client.GetStream();
			this.pgCon = pgCon;
			this.w = new BinaryWriter(this.outBuf);
		}

		public void Run()
		{
			try
			{
				while (true)
				{
					byte type;
					byte[] msg = this.Read(out type);
					if (type == PktPrelogin)
					{
						this.Prelogin();
					}
					else if (type == PktLogin)
					{
						this.Login(msg);
					}
					else if (type == PktBatch)
					{
						int skip = BitConverter.ToInt32(msg, 0);	// ALL_HEADERS (TDS 7.2+) before the text
						this.Batch(Encoding.Unicode.GetString(msg, skip, msg.Length - skip));
					}
					else if (type == PktTransMgr)
					{
						this.TransMgr(BitConverter.ToUInt16(msg, BitConverter.ToInt32(msg, 0)));
					}
					else if (type == PktAttention)
					{
						// Only a DONE with the attention bit is sent, and nothing is cancelled,
						// because a batch runs to its end before the next message is read. SQL
						// Server, unlike this, stops the running batch.
						this.Done(DoneAttn, 0);
					}
					else
					{
						this.Error(0x7FFF, "TdsProxy: TDS message type " + type + " is not supported");
						this.Done(DoneError, 0);
					}
					this.Send();
				}
			}
			catch (Exception e)
			{
				if (!(e is IOException))
				{
					Console.Error.WriteLine("TdsProxy: " + e);
				}
			}
			finally
			{
				this.pg?.Dispose();
				this.client.Close();
			}
		}

		// one whole message (all its packets); EndOfStreamException (an IOException) when the client leaves
		byte[] Read(out byte type)
		{
			MemoryStream msg = new MemoryStream();
			byte[] head = new byte[8];
			do
			{
				this.ns.ReadExactly(head, 0, 8);
				byte[] data = new byte[(head[2] << 8 | head[3]) - 8];
				this.ns.ReadExactly(data, 0, data.Length);
				msg.Write(data, 0, data.Length);
			}
			while ((head[1] & 1) == 0);
			type = head[0];
			return msg.ToArray();
		}

		// sends outBuf as one reply message split into packets
		void Send()
		{
			this.w.Flush();
			byte[] data = this.outBuf.ToArray();
			this.outBuf.SetLength(0);
			int max = this.packetSize - 8;
			byte id = 1;
			for (int pos = 0; pos == 0 || pos < data.Length; pos += max)
			{
				int len = Math.Min(max, data.Length - pos);
				bool last = pos + len >= data.Length;
				byte[] head = { PktReply, (byte) (last ? 1 : 0), (byte) ((len + 8) >> 8), (byte) (len + 8), 0, 0, id++, 0 };
				this.ns.Write(head, 0, 8);
				this.ns.Write(data, pos, len);
				if (last)
				{
					break;
				}
			}
		}

		void Prelogin()
		{
			// options VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS; 5 bytes each + terminator
			byte[][] vals = { new byte[] { 11, 0, 0, 0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
			int off = vals.Length * 5 + 1;
			for (int i = 0; i < vals.Length; i++)
			{
				this.w.Write((byte) i);
				this.w.Write(new byte[] { (byte) (off >> 8), (byte) off, 0, (byte) vals[i].Length });
				off += vals[i].Length;
			}
			this.w.Write((byte) 0xFF);
			foreach (byte[] v in vals)
			{
				this.w.Write(v);
			}
		}

		void Login(byte[] msg)
		{
			// The login's user name and password are never read, so any credentials are accepted.
			// SQL Server, unlike this, checks them and refuses a bad login.
			this.packetSize = Math.Max(512, Math.Min(32767, BitConverter.ToInt32(msg, 8)));
			// The database named at login is only echoed back in the ENVCHANGE, and every batch
			// still runs on the one PostgreSQL database of pgCon. SQL Server, unlike this,
			// switches to the named database or fails the login when that database does not exist.
			string db = Encoding.Unicode.GetString(msg, BitConverter.ToUInt16(msg, 68), 2 * BitConverter.ToUInt16(msg, 70));
			if (db == "")
			{
				db = "master";
			}
			try
			{
				this.pg = new NpgsqlConnection(this.pgCon);
				this.pg.Open();
			}
			catch (Exception e)
			{
				this.Error(18456, "TdsProxy: cannot open PostgreSQL (" + this.pgCon + "): " + e.Message);
				this.Done(DoneError, 0);
				return;
			}
			this.Token(0xAD, b =>
			{
				b.Write((byte) 1);
				b.Write(new byte[] { 0x74, 0, 0, 4 });
				BStr(b, "TdsProxy");
				b.Write(new byte[] { 11, 0, 0, 0 });
			});
			this.EnvChange(1, db, "master");
			this.EnvChange(4, this.packetSize.ToString(), "4096");
			this.Done(0, 0);
		}

		void Batch(string tsql)
		{
			try
			{
				bool rows = false;
				string sql = Rewrite(tsql);
				if (Regex.IsMatch(sql, @"^\s*create\s+table\s+[^(]*\(\s*\)", RegexOptions.IgnoreCase))
				{
					throw new Exception("Incorrect syntax near ')'.");
				}
				using (NpgsqlCommand cmd = new NpgsqlCommand(sql, this.pg))
				using (NpgsqlDataReader r = cmd.ExecuteReader())
				{
					do
					{
						if (r.FieldCount == 0)
						{
							continue;
						}
						rows = true;
						byte[] types = this.ColMetadata(r);
						object[] vals = new object[r.FieldCount];
						long n = 0;
						while (r.Read())
						{
							r.GetValues(vals);
							this.Row(types, vals);
							n++;
						}
						this.Done(DoneMore | DoneCount, n, 0xC1);
					}
					while (r.NextResult());
					r.Close();
					if (rows || r.RecordsAffected < 0)
					{
						this.Done(0, 0);
					}
					else
					{
						this.Done(DoneCount, r.RecordsAffected);
					}
				}
			}
			catch (Exception e)
			{
				PostgresException pe = e as PostgresException;
				// Every PostgreSQL error gets number 50000 and every other failure 0x7FFF, where
				// SQL Server gives each error its own message number.
				this.Error(pe != null ? 50000 : 0x7FFF, pe != null ? pe.MessageText + " (SQLSTATE " + pe.SqlState + ")" : e.Message);
				this.Done(DoneError, 0);
			}
		}

		// TM_BEGIN_XACT (5), TM_COMMIT_XACT (7), TM_ROLLBACK_XACT (8) on the PostgreSQL session; the
		// ENVCHANGE gives the client the transaction's descriptor (always 1) or ends it
		void TransMgr(ushort req)
		{
			string sql = req == 5 ? "BEGIN" : req == 7 ? "COMMIT" : req == 8 ? "ROLLBACK" : null;
			try
			{
				if (sql == null)
				{
					throw new Exception("TdsProxy: transaction request " + req + " is not supported");
				}
				using (NpgsqlCommand cmd = new NpgsqlCommand(sql, this.pg))
				{
					cmd.ExecuteNonQuery();
				}
				byte[] desc = BitConverter.GetBytes(1L);
				this.Token(0xE3, b =>
				{
					b.Write((byte) (req == 5 ? 8 : req == 7 ? 9 : 10));
					b.Write((byte) (req == 5 ? 8 : 0));
					b.Write(req == 5 ? desc : new byte[0]);
					b.Write((byte) (req == 5 ? 0 : 8));
					b.Write(req == 5 ? new byte[0] : desc);
				});
				this.Done(0, 0);
			}
			catch (Exception e)
			{
				this.Error(0x7FFF, e.Message);
				this.Done(DoneError, 0);
			}
		}

		// T-SQL -> PostgreSQL: see the head of this file
		static readonly HashSet<string> keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"select", "from", "where", "and", "or", "not", "null", "is", "in", "like", "between", "exists", "order", "by", "asc",
			"desc", "group", "having", "distinct", "as", "on", "join", "inner", "left", "outer", "union", "all", "case", "when",
			"then", "else", "end", "insert", "into", "values", "delete", "update", "set", "create", "table", "drop", "alter",
			"add", "column", "primary", "key", "default", "unique", "count", "sum", "min", "max", "avg", "cast", "varchar",
			"char", "int", "integer", "smallint", "bigint", "float", "real", "decimal", "numeric"
		};

		static string Rewrite(string s)
		{
			StringBuilder o = new StringBuilder();
			int i = 0;
			while (i < s.Length)
			{
				char c = s[i];
				int j = i + 1;
				if (c == '\'' || c == '"' || c == '[')
				{
					char close = c == '[' ? ']' : c;
					while (j < s.Length && (s[j] != close || (j + 1 < s.Length && s[j + 1] == close)))
					{
						j += s[j] == close ? 2 : 1;
					}
					j = Math.Min(j + 1, s.Length);
					if (c == '[')
					{
						o.Append(Quote(s.Substring(i + 1, j - i - 2).Replace("]]", "]")));
					}
					else
					{
						o.Append(s, i, j - i);
					}
				}
				else if (c == '-' && j < s.Length && s[j] == '-')
				{
					while (j < s.Length && s[j] != '\n')
					{
						j++;
					}
					o.Append(s, i, j - i);
				}
				else if (c == '/' && j < s.Length && s[j] == '*')
				{
					j = s.IndexOf("*/", j + 1);
					j = j < 0 ? s.Length : j + 2;
					o.Append(s, i, j - i);
				}
				else if (char.IsLetter(c) || c == '_')
				{
					while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '$' || s[j] == '@' || s[j] == '#'))
					{
						j++;
					}
					string word = s.Substring(i, j - i);
					if ((word == "N" || word == "n") && j < s.Length && s[j] == '\'')
					{
						// N'...': PostgreSQL strings are Unicode already
					}
					else if (string.Equals(word, "smalldatetime", StringComparison.OrdinalIgnoreCase))
					{
						o.Append("timestamp(0)");
					}
					else if (string.Equals(word, "datetime", StringComparison.OrdinalIgnoreCase))
					{
						o.Append("timestamp(3)");
					}
					else
					{
						o.Append(keywords.Contains(word) ? word : Quote(word));
					}
				}
				else if (char.IsDigit(c))
				{
					while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] == '.'))
					{
						j++;
					}
					o.Append(s, i, j - i);
				}
				else if (c == ',' && s.Substring(j).TrimStart().StartsWith(")"))
				{
					// T-SQL accepts a comma before the closing parenthesis of CREATE TABLE
				}
				else
				{
					o.Append(c);
				}
				i = j;
			}
			return Regex.Replace(o.ToString(), "\"INFORMATION_SCHEMA\"\\s*\\.\\s*\"TABLES\"",
				"(SELECT table_catalog AS \"TABLE_CATALOG\", table_schema AS \"TABLE_SCHEMA\", table_name AS \"TABLE_NAME\", " +
				"table_type AS \"TABLE_TYPE\" FROM information_schema.tables " +
				"WHERE table_schema NOT IN ('pg_catalog', 'information_schema')) AS \"TABLES\"", RegexOptions.IgnoreCase);
		}

		static string Quote(string name)
		{
			return "\"" + name.Replace("\"", "\"\"") + "\"";
		}

		// int2/int4/int8 -> INTN, float4/float8 -> FLTN, timestamp/date -> DATETIMN, the rest -> NVARCHAR(MAX) text
		byte[] ColMetadata(NpgsqlDataReader r)
		{
			byte[] types = new byte[r.FieldCount];
			this.w.Write((byte) 0x81);
			this.w.Write((ushort) r.FieldCount);
			for (int i = 0; i < r.FieldCount; i++)
			{
				Type t = r.GetFieldType(i);
				this.w.Write(0);
				this.w.Write((ushort) 0x0009);
				if (t == typeof(short) || t == typeof(int) || t == typeof(long))
				{
					types[i] = 0x26;
					this.w.Write(new byte[] { 0x26, (byte) (t == typeof(short) ? 2 : t == typeof(int) ? 4 : 8) });
				}
				else if (t == typeof(float) || t == typeof(double))
				{
					types[i] = 0x6D;
					this.w.Write(new byte[] { 0x6D, (byte) (t == typeof(float) ? 4 : 8) });
				}
				else if (t == typeof(DateTime))
				{
					types[i] = 0x6F;
					this.w.Write(new byte[] { 0x6F, 8 });
				}
				else
				{
					types[i] = 0xE7;
					this.w.Write((byte) 0xE7);
					this.w.Write((ushort) 0xFFFF);
					this.w.Write(collation);
				}
				BStr(this.w, r.GetName(i));
			}
			return types;
		}

		void Row(byte[] types, object[] vals)
		{
			this.w.Write((byte) 0xD1);
			for (int i = 0; i < vals.Length; i++)
			{
				object v = vals[i];
				bool isNull = v == null || v is DBNull;
				if (types[i] == 0xE7)
				{
					if (isNull)
					{
						this.w.Write(ulong.MaxValue);
						continue;
					}
					byte[] b = Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
					this.w.Write((ulong) b.Length);
					if (b.Length > 0)
					{
						this.w.Write(b.Length);
						this.w.Write(b);
					}
					this.w.Write(0);
				}
				else if (isNull)
				{
					this.w.Write((byte) 0);
				}
				else
				{
					byte[] b = v is short ? BitConverter.GetBytes((short) v) : v is int ? BitConverter.GetBytes((int) v)
						: v is long ? BitConverter.GetBytes((long) v) : v is float ? BitConverter.GetBytes((float) v)
						: v is double ? BitConverter.GetBytes((double) v) : DateTimeBytes((DateTime) v);
					this.w.Write((byte) b.Length);
					this.w.Write(b);
				}
			}
		}

		// DATETIME: days since 1900-01-01, then 1/300 s since midnight
		static byte[] DateTimeBytes(DateTime d)
		{
			byte[] b = new byte[8];
			BitConverter.GetBytes((int) (d.Date - day0).TotalDays).CopyTo(b, 0);
			BitConverter.GetBytes((uint) Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3)).CopyTo(b, 4);
			return b;
		}

		void Done(ushort status, long count, ushort curCmd = 0)
		{
			this.w.Write((byte) 0xFD);
			this.w.Write(status);
			this.w.Write(curCmd);
			this.w.Write(count);
		}

		void Error(int number, string text)
		{
			this.Token(0xAA, b =>
			{
				b.Write(number);
				b.Write((byte) 1);
				b.Write((byte) 16);
				b.Write((ushort) text.Length);
				b.Write(Encoding.Unicode.GetBytes(text));
				BStr(b, "TdsProxy");
				BStr(b, "");
				b.Write(1);
			});
		}

		void EnvChange(byte type, string newVal, string oldVal)
		{
			this.Token(0xE3, b =>
			{
				b.Write(type);
				BStr(b, newVal);
				BStr(b, oldVal);
			});
		}

		// a token with a 2-byte length before its body
		void Token(byte token, Action<BinaryWriter> body)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter b = new BinaryWriter(ms);
			body(b);
			b.Flush();
			this.w.Write(token);
			this.w.Write((ushort) ms.Length);
			this.w.Write(ms.ToArray());
		}

		static void BStr(BinaryWriter b, string s)
		{
			b.Write((byte) s.Length);
			b.Write(Encoding.Unicode.GetBytes(s));
		}
	}
}
