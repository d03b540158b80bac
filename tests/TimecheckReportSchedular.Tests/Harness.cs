/*
 * Gives the tests direct access to the shared MariaDB database and to the mail that the SMTP
 * server stores. Db opens a fresh connection for every call and binds values by position as @p0,
 * @p1 and so on, and Reset empties the tables between tests. Mailbox climbs from the test binaries
 * to the folder holding scripts/services.sh, reads the Maildir's new folder, and parses each
 * message's MIME tree into subject, recipients, body text and named attachments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;
using Xunit;

// The tests share one database and one mailbox, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TimecheckReportSchedular.Tests
{
    /// <summary>
    /// The database that scripts/services.sh starts and loads: seeding and reading back.
    /// </summary>
    public static class Db
    {
        public const string ConnectionString = "Server=127.0.0.1;Port=33306;Database=TimeCheck;User ID=timecheck;Password=timecheck;SslMode=None";

        /// <summary>Runs SQL whose values are given as @p0, @p1, ...</summary>
        public static void Exec(string sql, params object[] values)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            using (var command = Command(connection, sql, values))
                command.ExecuteNonQuery();
        }

        public static object Scalar(string sql, params object[] values)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            using (var command = Command(connection, sql, values))
                return command.ExecuteScalar();
        }

        /// <summary>
        /// Reads every row into memory before the reader and connection close, so a caller may run
        /// further commands while looping over the result, as Reset does.
        /// </summary>
        public static List<object[]> Rows(string sql, params object[] values)
        {
            var rows = new List<object[]>();
            using (var connection = new MySqlConnection(ConnectionString))
            using (var command = Command(connection, sql, values))
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            return rows;
        }

        /// <summary>Empties every table but the settings that ship with the schema.</summary>
        public static void Reset()
        {
            // The kept names are written in lower case because each table name is lowered before
            // the check, so TA_Tbl_Language matches ta_tbl_language.
            var keep = new[] { "ta_tbl_datetimeformat", "ta_tbl_language", "ta_tbl_mailconfiguration" };
            foreach (object[] row in Rows("SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_TYPE = 'BASE TABLE'"))
                if (!keep.Contains(((string)row[0]).ToLowerInvariant()))
                    Exec("TRUNCATE TABLE `" + row[0] + "`");
            // The comparison yields 1 for a row named English and 0 for every other row, so only
            // English stays active.
            Exec("UPDATE TA_Tbl_Language SET IsActive = (Language_Name = 'English')");
        }

        public static int Insert(string sql, params object[] values)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            using (var command = Command(connection, sql, values))
            {
                command.ExecuteNonQuery();
                return (int)command.LastInsertedId;
            }
        }

        private static MySqlCommand Command(MySqlConnection connection, string sql, object[] values)
        {
            connection.Open();
            var command = new MySqlCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            return command;
        }
    }

    /// <summary>A mail as the SMTP server stored it.</summary>
    public class Mail
    {
        public string Subject, To, Cc, Body;
        public Dictionary<string, string> Attachments = new Dictionary<string, string>();
    }

    /// <summary>
    /// The Maildir that the SMTP server of scripts/services.sh writes to (.run/mail).
    /// </summary>
    public static class Mailbox
    {
        /// <summary>
        /// Found once, when Mailbox is first used; if no folder up the tree holds
        /// scripts/services.sh, the exception surfaces as a TypeInitializationException.
        /// </summary>
        public static readonly string Top = FindTop();

        private static string Folder => Path.Combine(Top, ".run", "mail", "new");

        private static string FindTop()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "scripts", "services.sh")))
                dir = dir.Parent;
            return dir?.FullName ?? throw new InvalidOperationException("checkout not found");
        }

        public static void Clear()
        {
            foreach (string file in Directory.GetFiles(Folder))
                File.Delete(file);
        }

        /// <summary>Every mail received whose To or Cc holds the address.</summary>
        public static List<Mail> For(string address)
        {
            // Parses every file, oldest write first, and keeps a mail when the address occurs
            // anywhere in its To and Cc headers joined with a comma, ignoring case.
            return Directory.GetFiles(Folder).OrderBy(File.GetLastWriteTimeUtc).Select(f => Parse(File.ReadAllText(f)))
                .Where(m => (m.To + "," + m.Cc).IndexOf(address, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }

        public static Mail Single(string address)
        {
            List<Mail> mails = For(address);
            // Fails the test, reporting the count, unless exactly one mail matched.
            Assert.True(mails.Count == 1, "mails to " + address + ": " + mails.Count);
            return mails[0];
        }

        private static Mail Parse(string raw)
        {
            var mail = new Mail();
            Part(raw, mail, true);
            return mail;
        }

        /// <summary>
        /// Reads one MIME entity, with headers before the first blank line and body after; a
        /// multipart entity recurses into each part with top false, and a leaf part is decoded and
        /// either stored as an attachment or appended to Body.
        /// </summary>
        private static void Part(string raw, Mail mail, bool top)
        {
            int split = raw.IndexOf("\n\n", StringComparison.Ordinal);
            // Without a blank line the whole text is taken as header; folded lines, a newline
            // followed by spaces or tabs, are joined with one space so a long To or Subject
            // matches as one line.
            string head = Regex.Replace(raw.Substring(0, split < 0 ? raw.Length : split).Replace("\r", ""), "\n[ \t]+", " ");
            string body = split < 0 ? "" : raw.Substring(split + 2);
            Func<string, string> header = key =>
            {
                Match m = Regex.Match(head, "^" + key + ":[ \t]*(.*)$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
                return m.Success ? Words(m.Groups[1].Value.Trim()) : "";
            };
            if (top)
            {
                mail.Subject = header("Subject");
                mail.To = header("To");
                mail.Cc = header("Cc");
            }
            string type = header("Content-Type");
            Match boundary = Regex.Match(type, "boundary=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
            if (boundary.Success)
            {
                // Splitting on --boundary leaves the preamble first, which Skip(1) drops, and
                // after the closing --boundary-- a piece starting with --, also dropped; a body of
                // preamble, --b, part A, --b-- thus yields only A to parse.
                string[] parts = body.Split(new[] { "--" + boundary.Groups[1].Value }, StringSplitOptions.None);
                foreach (string part in parts.Skip(1))
                    if (!part.StartsWith("--"))
                        Part(part.TrimStart('\r', '\n'), mail, false);
                return;
            }
            string text = Decode(body, header("Content-Transfer-Encoding"));
            Match name = Regex.Match(header("Content-Disposition") + ";" + type, "(?:file)?name=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
            // A part counts as an attachment only with an attachment disposition and a name; every
            // other leaf part, plain or HTML, is appended to Body in order.
            if (header("Content-Disposition").StartsWith("attachment", StringComparison.OrdinalIgnoreCase) && name.Success)
                mail.Attachments[name.Groups[1].Value.Replace("\\\\", "\\")] = text;
            else
                mail.Body += text;
        }

        /// <summary>
        /// Base64 is decoded as UTF-8 after all whitespace is removed; quoted-printable drops soft
        /// line breaks, turns each =XX into that byte and keeps other characters, so caf=C3=A9
        /// becomes café; any other encoding returns the body unchanged.
        /// </summary>
        private static string Decode(string body, string encoding)
        {
            if (encoding.Equals("base64", StringComparison.OrdinalIgnoreCase))
                return Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Replace(body, "\\s", "")));
            if (encoding.Equals("quoted-printable", StringComparison.OrdinalIgnoreCase))
            {
                string soft = Regex.Replace(body, "=\r?\n", "");
                var bytes = new List<byte>();
                for (int i = 0; i < soft.Length; i++)
                    if (soft[i] == '=' && i + 2 < soft.Length && Uri.IsHexDigit(soft[i + 1]) && Uri.IsHexDigit(soft[i + 2]))
                    {
                        bytes.Add(Convert.ToByte(soft.Substring(i + 1, 2), 16));
                        i += 2;
                    }
                    else
                        bytes.AddRange(Encoding.UTF8.GetBytes(soft[i].ToString()));
                return Encoding.UTF8.GetString(bytes.ToArray());
            }
            return body;
        }

        /// <summary>Decodes RFC 2047 words such as =?utf-8?B?...?=.</summary>
        private static string Words(string value)
        {
            // Replaces each encoded word with its text and eats the whitespace after it, so
            // adjacent encoded words join without a space; B words are base64 read in the named
            // charset, which GetEncoding must know, while Q words turn underscores into spaces and
            // go through Decode, so their bytes are read as UTF-8.
            return Regex.Replace(value, @"=\?([^?]+)\?([BbQq])\?([^?]*)\?=\s*", m =>
            {
                Encoding encoding = Encoding.GetEncoding(m.Groups[1].Value);
                if (m.Groups[2].Value.ToUpperInvariant() == "B")
                    return encoding.GetString(Convert.FromBase64String(m.Groups[3].Value));
                return Decode(m.Groups[3].Value.Replace('_', ' '), "quoted-printable");
            });
        }
    }
}
