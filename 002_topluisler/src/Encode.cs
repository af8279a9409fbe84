/*
 * Formats dates and amounts by running small SELECT queries on the shared MainWindow.conn
 * connection, and reads and writes fixed-position text fields. kapanisTarihi pads a record and
 * writes a sqltkc-formatted date that ends at index 48 through ReplaceData, while sqlktc reads
 * three characters from index 45 back into a date. Most failures come back as an empty string, but
 * sqlrkc and the query step of sqlktc1 let exceptions through.
 */
using System;
using System.Text;

namespace toplu_isler
{
    public static class Encode
    {

        /// <summary>
        /// Pads with '0' to at least 50 characters so the write ending at index 48 fits. If sqltkc
        /// returns an empty string, only the padding changes.
        /// </summary>
        public static string kapanisTarihi(string text, string tarih)
        {
            while (text.Length < 50)
                text += "0";

            string donustarih = sqltkc(tarih);
            return ReplaceData(text, donustarih, 48);

        }

        /// <summary>
        /// Overwrites replaceText.Length characters so the new text ends just before index: a
        /// 16-character date with index 48 replaces positions 32 to 47. StringBuilder throws if
        /// index is shorter than replaceText or longer than text.
        /// </summary>
        public static string ReplaceData(string text, string replaceText, int index)
        {

            int realStart = index - replaceText.Length;
            StringBuilder sb = new StringBuilder(text);
            sb.Remove(realStart, replaceText.Length);
            sb.Insert(realStart, replaceText);

            return sb.ToString();
        }

        /// <summary>
        /// start is 1-based and the field covers length-1 characters: start 5 with length 4
        /// replaces indices 4 to 6 with text padded to 3. PadRight never truncates, so a longer
        /// replaceText makes the string longer.
        /// </summary>
        public static string ReplaceTextPoint(string text, string replaceText, int start, int length)
        {
            start--;
            length--;
            StringBuilder sb = new StringBuilder(text);
            sb.Remove(start, length);
            sb.Insert(start, replaceText.PadRight(length, ' '));
            return sb.ToString();
        }


        public static string sqltkc(string text)
        {
            // A blank input, any query error and a NULL result (DBNull prints as empty) all come
            // back as an empty string.
            if (text.Trim() == "")
                return "";
            try
            {
                string sql = "SELECT date_format(@tarih,'%Y/%m/%d %H.%i')";
                MySql.Data.MySqlClient.MySqlCommand Command = new MySql.Data.MySqlClient.MySqlCommand();
                Command.Connection = MainWindow.conn;
                Command.CommandText = sql;
                Command.Parameters.AddWithValue("@tarih", text);
                MySql.Data.MySqlClient.MySqlDataReader dr = Command.ExecuteReader();
                dr.Read();
                object obj = dr.GetValue(0);
                // Closes the reader before returning, because the connection serves one open
                // reader at a time.
                dr.Close();
                return obj.ToString();


            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Returns an empty string when no row matches or the value is NULL, since GetString then
        /// throws. Errors from ExecuteReader are not caught.
        /// </summary>
        public static string sqlktc1(string dosyano)
        {
            string sql = "select tarih_enc from tur_ödemesi where dosyano=@dosyano";
            MySql.Data.MySqlClient.MySqlCommand Command = new MySql.Data.MySqlClient.MySqlCommand();
            Command.Connection = MainWindow.conn;
            Command.CommandText = sql;
            Command.Parameters.AddWithValue("@dosyano", dosyano);
            using (MySql.Data.MySqlClient.MySqlDataReader dr = Command.ExecuteReader())
            {

                dr.Read();

                try
                {
                    string tarih = dr.GetString(0);
                    return tarih;
                }
                catch (Exception)
                {
                    return "";
                }

            }
        }

        public static string sqlktc(string gelen)
        {
            try
            {
                // Input shorter than 48 characters throws here and returns an empty string.
                string hepsi = gelen.Substring(45, 3);

                string ilk = hepsi.Substring(0, 1);
                string orta = hepsi.Substring(1, 1);
                string son = hepsi.Substring(2, 1);

                int ii = Encoding.Default.GetBytes(ilk)[0];
                int im = Encoding.Default.GetBytes(orta)[0];
                int i3 = Encoding.Default.GetBytes(son)[0];

                // Each byte, less 32 and floored at 0, is weighted by 40000, 200 and 1, so bytes
                // 33, 33, 33 give 40201.
                ii = 40000 * Math.Max(ii - 32, 0);
                im = 200 * Math.Max(im - 32, 0);
                i3 = Math.Max(i3 - 32, 0);

                int s = ii + im + i3;
                DateTime newDate = new DateTime(1000, 1, 1);
                // Sums up to 329500 return an empty string. Larger sums are counted as days from 1
                // January 1000 and printed in the current culture. A sum out of range throws and
                // also returns an empty string.
                if (s > 329500)
                {
                    newDate = newDate.AddDays(s);
                    return newDate.ToString();
                }
                else
                    return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static string sqlrkcDouble(double tutar)
        {
            try
            {
                return sqlrkc(tutar.ToString());
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static string sqlrkc(string text)
        {
            text = text.Replace(',', '.');
            // FORMAT with 0 decimals rounds and adds thousands separators, so 1234567.89 becomes
            // 1,234,568. The comma-to-dot swap lets culture-formatted doubles parse.
            string sql = "SELECT format(@tutar, 0)";
            MySql.Data.MySqlClient.MySqlCommand Command = new MySql.Data.MySqlClient.MySqlCommand();
            Command.Connection = MainWindow.conn;
            Command.CommandText = sql;
            Command.Parameters.AddWithValue("@tutar", text);
            MySql.Data.MySqlClient.MySqlDataReader dr = Command.ExecuteReader();
            dr.Read();
            object obj = dr.GetValue(0);
            dr.Close();
            return obj.ToString();
        }

    }
}
