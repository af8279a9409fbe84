/*
 * Reads and updates case-card rows in a MySQL database through the shared MainWindow.conn
 * connection, which every method uses and which must be open first. The read methods turn rows
 * into Veri, Masraf and IcraDaire objects. Text columns pass through turkcekarakterecevir, and
 * missing or NULL columns become empty strings or zero through SafeGetValue and SafeGetInt.
 * ListeGetir, TekGetir and MasraflarGetir take the status-name array from DosyaTurleriGetir, and
 * MasraflarGetir also takes the list from MasrafTuruGetir, so callers fetch those first. The
 * Guncelle methods each rewrite one column of one card. HesaplamaBaslat rebuilds the tumchesap
 * table, fills it with card numbers, and then runs an external calculate program and waits for it
 * to finish.
 */
using Microsoft.Win32;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace toplu_isler
{
    /// <summary>
    /// Holds no fields of its own; each method builds a fresh MySqlCommand on the static connection
    /// and finishes its reader before it returns.
    /// </summary>
    public class VeriFonksiyonlar
    {
        /// <summary>
        /// Returns one Veri per icratakip row, in reader order. The CONTROL1 column holds a 1-based
        /// index into dosyaturleri, which is turned into the status name.
        /// </summary>
        public List<Veri> ListeGetir(string[] dosyaturleri)
        {
            List<Veri> dtlToplu = new List<Veri>();
            string soru = "Select * from icratakip;";
            MySqlCommand kom = new MySqlCommand();
            kom.Connection = MainWindow.conn;
            kom.CommandText = soru;
            using (MySqlDataReader dr = kom.ExecuteReader())
            {
                while (dr.Read())
                {
                    Veri vr = new Veri();
                    vr.kartNo = SafeGetInt(dr, "KARTNO");
                    vr.alacakliAdSoyad = turkcekarakterecevir(SafeGetValue(dr,"aAdi"));
                    // The column named c holds the follow-up date as text; it is parsed below,
                    // after the raw closing-date text is stored.
                    string takt = SafeGetValue(dr, "c");
                    vr.kapanisTarihi = SafeGetValue(dr, "ATARIHLER");
                    // Both fields start with the same raw ATARIHLER text.
                    vr.kapanisTarihiEnc = vr.kapanisTarihi;
                    try
                    {
                        // Convert.ToDateTime throws on empty or unparsable text, which sets the
                        // date to null so that one bad row does not end the whole list.
                        vr.takipTarih = Convert.ToDateTime(takt);
                    }
                    catch (Exception e)
                    {
                        vr.takipTarih = null;
                    }
                    vr.borcluAdSoyad = turkcekarakterecevir(SafeGetValue(dr, "bAdi"));
                    vr.borclu2AdSoyad = turkcekarakterecevir(SafeGetValue(dr, "b2Adi"));
                    vr.icraDairesi = turkcekarakterecevir(SafeGetValue(dr, "icraDaire"));
                    string val = SafeGetValue(dr, "CONTROL1");
                    // An empty or NULL CONTROL1 is read as status code 1, the first name in the
                    // array.
                    if (val == "")
                    {
                        val = "1";
                    }
                    // A non-numeric CONTROL1 makes Convert.ToInt32 throw. A code of 0, or one past
                    // the end of the array, makes DosyaTuruGetir throw. Either one ends the whole
                    // read. Example: val "3" with {"A","B","C"} gives "C".
                    vr.kartinStatusu = turkcekarakterecevir(DosyaTuruGetir(dosyaturleri, Convert.ToInt32(val)));
                    vr.icraDosyaNo = turkcekarakterecevir(SafeGetValue(dr, "idosyano"));
                    dtlToplu.Add(vr);
                }
            }
            return dtlToplu;
        }
        /// <summary>
        /// If no row has this KARTNO, the result is a Veri with default field values. If several
        /// rows match, the values of the last row read are kept.
        /// </summary>
        public Veri TekGetir(string[] dosyaturleri, int kart)
        {
            string soru = "Select * from icratakip where KARTNO=" + kart;
            MySqlCommand kom = new MySqlCommand();
            kom.Connection = MainWindow.conn;
            kom.CommandText = soru;
            Veri vr = new Veri();
            using (MySqlDataReader dr = kom.ExecuteReader())
            {
                while (dr.Read())
                {
                    vr.kartNo = SafeGetInt(dr, "KARTNO");
                    vr.alacakliAdSoyad = turkcekarakterecevir(SafeGetValue(dr, "aAdi"));
                    string takt = SafeGetValue(dr, "c");
                    vr.kapanisTarihi = SafeGetValue(dr, "ATARIHLER");
                    vr.kapanisTarihiEnc = vr.kapanisTarihi;
                    try
                    {
                        vr.takipTarih = Convert.ToDateTime(takt);
                    }
                    catch (Exception e)
                    {
                        vr.takipTarih = null;
                    }
                    vr.borcluAdSoyad = turkcekarakterecevir(SafeGetValue(dr, "bAdi"));
                    vr.borclu2AdSoyad = turkcekarakterecevir(SafeGetValue(dr, "b2Adi"));
                    vr.icraDairesi = turkcekarakterecevir(SafeGetValue(dr, "icraDaire"));
                    string val = SafeGetValue(dr, "CONTROL1");
                    if (val == "")
                    {
                        val = "1";
                    }
                    vr.kartinStatusu = turkcekarakterecevir(DosyaTuruGetir(dosyaturleri, Convert.ToInt32(val)));
                    vr.icraDosyaNo = turkcekarakterecevir(SafeGetValue(dr, "idosyano"));
                }
            }
            return vr;
        }

        /// <summary>
        /// Because of the right join, a card with three expenses gives three Masraf items. A card
        /// with no expense gives one item whose masraf columns are NULL, so its code, amount and
        /// date come out empty or null.
        /// </summary>
        public List<Masraf> MasraflarGetir(string[] dosyaturleri, List<MasrafTur> mt)
        {
            List<Masraf> dtlToplu = new List<Masraf>();
            string soru = "Select * from masraf right join icratakip on masraf.kartno=icratakip.kartno;";
            MySqlCommand kom = new MySqlCommand();
            kom.Connection = MainWindow.conn;
            kom.CommandText = soru;
            using (MySqlDataReader dr = kom.ExecuteReader())
            {
                // GetOrdinal finds masraf's kartno first, NULL for a card with no expense; the
                // card's own number is icratakip's, the last column of that name.
                int kartSutunu = Enumerable.Range(0, dr.FieldCount).Last(i => string.Equals(dr.GetName(i), "KARTNO", StringComparison.OrdinalIgnoreCase));
                while (dr.Read())
                {
                    Masraf mf = new Masraf();
                    // SafeGetInt turns a NULL aicraId, as on an expense-less row, into 0.
                    mf.aicraId = SafeGetInt(dr, "aicraId");
                    // Reads by the index found above rather than by name, so that the card number
                    // never comes from the NULL masraf side.
                    mf.kartNo = dr.GetInt32(kartSutunu);
                    string val = SafeGetValue(dr, "CONTROL1");
                    if (val == "")
                    {
                        val = "1";
                    }
                    mf.kartinStatusu = turkcekarakterecevir(DosyaTuruGetir(dosyaturleri, Convert.ToInt32(val)));
                    mf.alacakliAdSoyad = turkcekarakterecevir(SafeGetValue(dr, "aAdi"));
                    mf.borcluAdSoyad = turkcekarakterecevir(SafeGetValue(dr, "bAdi"));
                    mf.borclu2AdSoyad = turkcekarakterecevir(SafeGetValue(dr, "b2Adi"));
                    string takt = SafeGetValue(dr, "c");
                    try
                    {
                        mf.takipTarih = Convert.ToDateTime(takt);
                    }
                    catch (Exception e)
                    {
                        mf.takipTarih = null;
                    }
                    mf.masrafKodu = turkcekarakterecevir(SafeGetValue(dr, "KOD"));
                    mf.masrafMiktar = turkcekarakterecevir(SafeGetValue(dr, "miktar"));
                    // On an expense-less row this is empty, so masrafTarihi becomes null in the
                    // catch below.
                    string mtarihi = turkcekarakterecevir(SafeGetValue(dr, "tarih"));
                    try
                    {
                        mf.masrafTarihi = Convert.ToDateTime(mtarihi);
                    }
                    catch (Exception e)
                    {
                        mf.masrafTarihi = null;
                    }
                    // Matches the KOD text against the 1-based slot Ids built in MasrafTuruGetir.
                    // When no Id matches, or the card has no expense, masrafTuru stays null.
                    mf.masrafTuru = mt.Where(x => mf.masrafKodu != "" && x.Id == Convert.ToInt32(mf.masrafKodu)).Select(x => x.Tur).FirstOrDefault();
                    mf.masrafAciklama = turkcekarakterecevir(SafeGetValue(dr, "aciklama"));
                    // SafeGetInt gives 0 for NULL, so any value other than 1, including a missing
                    // one, shows as HAYIR.
                    int resmi = SafeGetInt(dr,"RESMI");
                    if (resmi==1)
                        mf.mas_resmi = "EVET";
                    else
                        mf.mas_resmi = "HAYIR";
                    mf.mas_kim = turkcekarakterecevir(SafeGetValue(dr, "masrafkimden"));
                    dtlToplu.Add(mf);
                }
            }
            return dtlToplu;
        }

        /// <summary>
        /// Replaces six single characters with Turkish letters one for one, so the length never
        /// changes. Example: "Þeker" becomes "Şeker". A null src throws, but SafeGetValue never
        /// returns null.
        /// </summary>
        public string turkcekarakterecevir(string src)
        {
            src = src.Replace('Þ', 'Ş');
            src = src.Replace('þ', 'ş');
            src = src.Replace('Ð', 'Ğ');
            src = src.Replace('ð', 'ğ');
            src = src.Replace('Ý', 'İ');
            src = src.Replace('ý', 'ı');
            return src;
        }
        /// <summary>
        /// Returns empty text both for NULL and for any failure, such as a column name the reader
        /// does not have, so callers cannot tell these cases apart.
        /// </summary>
        public string SafeGetValue(MySqlDataReader reader, string name)
        {
            try
            {
                int colIndex = reader.GetOrdinal(name);
                if (!reader.IsDBNull(colIndex))
                    return reader.GetString(colIndex);
                return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Returns 0 for NULL, for a missing column or for a value GetInt32 cannot read, so 0 is
        /// also a real stored value.
        /// </summary>
        public int SafeGetInt(MySqlDataReader reader, string name)
        {
            try
            {
                return reader.GetInt32(name);
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// Any error, such as a NULL icAdi, stops reading and returns the offices collected so far.
        /// An empty list may therefore mean a failure and not an empty table.
        /// </summary>
        public List<IcraDaire> IcraDaireleriGetir()
        {
            List<IcraDaire> icdaires = new List<IcraDaire>();
            try
            {
                string soru = "Select * from daireler";
                MySqlCommand kom = new MySqlCommand();
                kom.Connection = MainWindow.conn;
                kom.CommandText = soru;
                using (MySqlDataReader dr = kom.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        IcraDaire icdaire = new IcraDaire();
                        icdaire.DaireAdi = turkcekarakterecevir(dr.GetString("icAdi"));
                        icdaire.Id = dr.GetInt32("icraId");
                        icdaires.Add(icdaire);
                    }
                }
            }
            catch
            {

            }
            return icdaires;
        }
        /// <summary>
        /// Returns the comma-separated status names. Only the whole string is trimmed, not each
        /// item: "A, B" gives {"A"," B"}. When no row matches, or on an error, Split returns a
        /// one-item array holding empty text, so code 1 maps to an empty name.
        /// </summary>
        public string[] DosyaTurleriGetir()
        {
            string enc = "";
            try
            {
                string soru = "Select DURUM from gelirgider WHERE RESIM=202;";
                MySqlCommand kom = new MySqlCommand();
                kom.Connection = MainWindow.conn;
                kom.CommandText = soru;
                using (MySqlDataReader dr = kom.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // When several rows match, the last DURUM read wins.
                        enc = dr.GetString("DURUM");
                    }
                }
            }
            catch
            {

            }
            enc = turkcekarakterecevir(enc.Trim());
            return enc.Split(',');
        }
        /// <summary>
        /// kod is 1-based: kod 1 returns dtler[0]. A kod of 0, a negative kod or one above
        /// dtler.Length throws IndexOutOfRangeException.
        /// </summary>
        public string DosyaTuruGetir(string[] dtler, int kod)
        {
            return dtler[kod - 1];
        }
        /// <summary>
        /// Reverses DosyaTuruGetir by comparing trimmed text. With {"A"," B","C"}, the status "B"
        /// gives 2. When nothing matches, the loop ends with kod equal to dtler.Length, so "Z"
        /// gives 3, the last real code, and not an error value.
        /// </summary>
        public int DosyaTuruKodGetir(string[] dtler, string statu)
        {
            int kod = 0;
            foreach (string tur in dtler)
            {
                kod++;
                if (tur.Trim() == statu.Trim())
                {
                    return kod;
                }
            }
            return kod;
        }
        /// <summary>
        /// The order is needed: the table is dropped and recreated, then one row holding only
        /// KARTNO is inserted per card, and only after that does the external program run with the
        /// database name. The call blocks until that program exits. Duplicate card numbers give
        /// duplicate rows.
        /// </summary>
        public void HesaplamaBaslat(List<int> kartnolar)
        {
            createChesapTable();
            foreach(int kno in kartnolar)
            {
                string soru1 = "insert into tumchesap (KARTNO) values (@a);";
                MySqlCommand kom = new MySqlCommand();
                kom.Connection = MainWindow.conn;
                kom.Parameters.AddWithValue("@a", kno);
                kom.CommandText = soru1;
                kom.ExecuteNonQuery();
            }
            try
            {
                // The bare file name is tried first. If Process.Start throws, for example because
                // the file is not found, the fixed path below is tried. A failure there propagates
                // to the caller.
                Process calculate = Process.Start("calculate.exe",MainWindow.dbname);
                calculate.WaitForExit();
            }
            catch (Exception)
            {
                Process calculate = Process.Start(@"c:\Visual50\Tur50\calculate.exe", MainWindow.dbname);
                calculate.WaitForExit();
            }
        }
        /// <summary>
        /// Drops any existing tumchesap table with its rows and creates it empty. Every column
        /// except KARTNO is left NULL for the external program to fill.
        /// </summary>
        public static void createChesapTable()
        {
            string sql = "DROP TABLE IF EXISTS tumchesap";
            string sql1 = @"CREATE TABLE tumchesap (
                         KARTNO int(11) DEFAULT NULL,
                         ANA_TUTAR decimal(18,2) DEFAULT NULL,
                         ANA_HES1 decimal(18,2) DEFAULT NULL,
                         ANA_FAIZ decimal(18,2) DEFAULT NULL,
                         MASRAF decimal(18,2) DEFAULT NULL,
                         MASRAF_TOPLAM decimal(18,2) DEFAULT NULL,
                         VEKALET double DEFAULT NULL,
                         TAKIP_MASRAFI double DEFAULT NULL,
                         IHBAR_MASRAFI double DEFAULT NULL,
                         EMIYET_MASRAFI double DEFAULT NULL,
                         PEIN_TAHAKKUK_MASRAFI double DEFAULT NULL,
                         TEK_CELP_MASRAFI double DEFAULT NULL,
                         MUBRAZA_KD4_MASRAFI double DEFAULT NULL,
                         ILAM_KD4_MASRAFI double DEFAULT NULL,
                         MARKA_TESCIL_MASRAFI double DEFAULT NULL,
                         ARANAN_BULUNAN_MASRAFI double DEFAULT NULL,
                         MUSADERE_MASRAFI double DEFAULT NULL,
                         PEIN_TAHSIL_MASRAFI double DEFAULT NULL,
                         ILAM_IJRA_MASRAFI double DEFAULT NULL,
                         KALAN_ANA_ALACAK decimal(18,2) DEFAULT NULL,
                         OZEL_TAHSIL double DEFAULT NULL,
                         ANA_TOPLAM_FAIZ decimal(18,2) DEFAULT NULL)
                         ENGINE=MyISAM DEFAULT CHARSET=latin5;";
            MySqlCommand komut = new MySqlCommand();
            komut.Connection = MainWindow.conn;
            komut.CommandText = sql;
            komut.ExecuteNonQuery();
            komut.CommandText = sql1;
            komut.ExecuteNonQuery();
        }

        /// <summary>
        /// Rows whose read throws, such as a NULL ATARIHLER, are skipped, so the list can be
        /// shorter than the row count and out of step with the rows. Text of zero or one character
        /// after trimming is added as empty text. Longer text goes through Encode.sqlktc.
        /// </summary>
        public List<string> KapanisTarihleriGetir()
        {
            List<string> tarihler = new List<string>();
            string sql = "select ATARIHLER from icratakip";
            MySqlCommand kom = new MySqlCommand();
            kom.Connection = MainWindow.conn;
            kom.CommandText = sql;
            using(MySqlDataReader dr=kom.ExecuteReader())
            {
                while (dr.Read())
                {
                    try
                    {
                        string data = dr.GetString(0).Trim();
                        if (data.Length > 1)
                            tarihler.Add(Encode.sqlktc(data));
                        else
                            tarihler.Add("");
                    }
                    catch (Exception e)
                    {

                    }
                }
            }
            return tarihler;
        }
        /// <summary>
        /// Joins the DURUM text of all matching rows into one string and cuts it into fixed
        /// 25-character slots. Each slot becomes a MasrafTur whose Id is its position. A blank slot
        /// keeps Tur null but still uses up an Id, so later Ids stay positional.
        /// </summary>
        public List<MasrafTur> MasrafTuruGetir()
        {
            List<MasrafTur> masraftur = new List<MasrafTur>();
            string sql = "select DURUM from gelirgider where RESIM=204;";
            MySqlCommand kom = new MySqlCommand();
            kom.Connection = MainWindow.conn;
            kom.CommandText = sql;
            using(MySqlDataReader dr=kom.ExecuteReader())
            {
                string kaynak = "";
                while (dr.Read())
                {
                    kaynak+=SafeGetValue(dr, "DURUM");
                }
                int i = 0;
                // x runs 0, 25, …, 2450, which gives 99 slots with Ids 1 to 99. kaynak must hold
                // at least 2475 characters, or Substring throws.
                for(int x=0;x<2475;x+=25)
                {
                    i++;
                    MasrafTur ms = new MasrafTur();
                    ms.Id = i;
                    string tur = kaynak.Substring(x, 25).Trim();
                    if (tur != "")
                    {
                        ms.Tur = turkcekarakterecevir(tur);
                    }
                    masraftur.Add(ms);
                }
                // Characters 2475 to 2539 are never read as slots, and Ids continue from 100. The
                // Length-30 bound keeps x+25 inside the string. Example: with length 2600 the loop
                // reads x = 2540 and 2565, which gives Ids 100 and 101.
                for(int x=2540;x<kaynak.Length-30;x+=25)
                {
                    i++;
                    MasrafTur ms = new MasrafTur();
                    ms.Id = i;
                    string tur = kaynak.Substring(x, 25).Trim();
                    if (tur!= "")
                    {
                        ms.Tur = turkcekarakterecevir(tur);
                    }
                    masraftur.Add(ms);
                }
            }
            return masraftur;
        }

        /// <summary>
        /// statu is written to CONTROL1, which the read methods treat as a 1-based index into the
        /// status array, as produced by DosyaTuruKodGetir.
        /// </summary>
        public void GuncelleKartStatusu(int kartNo, int statu)
        {
            using (MySqlCommand kom = new MySqlCommand())
            {
                kom.Connection = MainWindow.conn;
                kom.CommandText = "Update icratakip set CONTROL1=@c where KARTNO=" + kartNo.ToString();
                kom.Parameters.AddWithValue("@c", statu);
                kom.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Stores the date as a parameter in column c, the column the read methods parse back with
        /// Convert.ToDateTime.
        /// </summary>
        public void GuncelleTakipTarihi(int kartNo, DateTime tarih)
        {
            using (MySqlCommand com = new MySqlCommand())
            {
                com.Connection = MainWindow.conn;
                com.CommandText = "Update icratakip set c=@ctt where KARTNO=" + kartNo.ToString();
                com.Parameters.AddWithValue("@ctt", tarih);
                com.ExecuteNonQuery();
            }
        }

        public void GuncelleIcraDosyaNo(int kartNo, string icradosno)
        {
            using (MySqlCommand com = new MySqlCommand())
            {
                com.Connection = MainWindow.conn;
                com.CommandText = "Update icratakip set idosyano=@ido where KARTNO=" + kartNo.ToString();
                com.Parameters.AddWithValue("@ido", icradosno);
                com.ExecuteNonQuery();
            }
        }
        public void GuncelleIcraDairesi(int kartNo, string icradaire)
        {
            using (MySqlCommand com = new MySqlCommand())
            {
                com.Connection = MainWindow.conn;
                // Keeps only the first 30 characters: a 35-character name loses its last 5.
                if (icradaire.Length > 30)
                    icradaire = icradaire.Remove(30);
                com.CommandText = "Update icratakip set icraDaire=@icdaire where KARTNO=" + kartNo.ToString();
                com.Parameters.AddWithValue("@icdaire", icradaire);
                com.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Reads the card's aAdi text, passes it to Encode.ReplaceData together with the office
        /// code and 141, and writes the result back. This takes two separate commands. With no
        /// matching row, aicradaire stays empty.
        /// </summary>
        public void GuncelleAIcraDairesi(int kartNo, int icradairekod)
        {
            string aicradaire = "";
            string sql = "Select aAdi from icratakip where KARTNO=" + kartNo;
            MySqlCommand kom = new MySqlCommand();
            kom.Connection = MainWindow.conn;
            kom.CommandText = sql;
            using (MySqlDataReader dr = kom.ExecuteReader())
            {
                while (dr.Read())
                {
                    aicradaire = dr.GetString("aAdi");
                }
            }
            string kod = icradairekod.ToString();
            // Right-aligns the code to five characters with leading spaces: 42 becomes "   42".
            // Codes longer than five digits are not shortened.
            kod = kod.PadLeft(5);
            string toplu = Encode.ReplaceData(aicradaire, kod, 141);
            using(MySqlCommand k=new MySqlCommand())
            {
                k.Connection = MainWindow.conn;
                k.CommandText = "Update icratakip set aAdi=@ad1 where KARTNO=" + kartNo;
                k.Parameters.AddWithValue("@ad1", toplu);
                k.ExecuteNonQuery();
            }
        }
        public void GuncelleKapanisTarihi(int kartNo, string tarih,string atarihler)
        {
            // Text containing "RK" is passed on unchanged. Any other text must parse as a date, or
            // Convert.ToDateTime throws, and it is then reformatted with the given format string.
            if (!tarih.Contains("RK"))
                tarih = Convert.ToDateTime(tarih).ToString("~2006879046.3831863286");
            // The stored ATARIHLER value is replaced by the result of Encode.kapanisTarihi on the
            // caller's atarihler text and the prepared date, not by the date alone.
            atarihler = Encode.kapanisTarihi(atarihler, tarih);
            using(MySqlCommand kom=new MySqlCommand())
            {
                kom.Connection = MainWindow.conn;
                kom.CommandText = "Update icratakip set ATARIHLER=@atar where KARTNO=" + kartNo.ToString();
                kom.Parameters.AddWithValue("@atar", atarihler);
                kom.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// The expense's aicraId and KARTNO come from the masraf object, and the remaining values
        /// come from the arguments. tur is stored in the RESIM column.
        /// </summary>
        public void EkleMasraflar(Masraf masraf, string kod, double miktar, DateTime tarih, string aciklama, string kim, int tur)
        {
            using(MySqlCommand com = new MySqlCommand())
            {
                com.Connection = MainWindow.conn;
                com.CommandText = "insert into masraf (aicraId,KOD,miktar,tarih,aciklama,KARTNO,masrafkimden,RESIM) values(@i1,@kod,@mik,@tarih,@acik,@k2,@kim,@ress)";
                com.Parameters.AddWithValue("@i1",masraf.aicraId);
                com.Parameters.AddWithValue("@kod", kod);
                com.Parameters.AddWithValue("@mik", miktar);
                com.Parameters.AddWithValue("@tarih", tarih);
                com.Parameters.AddWithValue("@acik", aciklama);
                com.Parameters.AddWithValue("@k2", masraf.kartNo);
                com.Parameters.AddWithValue("@kim", kim);
                com.Parameters.AddWithValue("@ress", tur);
                com.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Returns the raw ATARIHLER text of the card, or empty text when no row matches. If
        /// several rows match, the last one wins. A NULL value makes GetString throw, which returns
        /// empty text at once.
        /// </summary>
        public string TarihlerGetir(string kartNo)
        {
            string sonuc = "";
            string sql = "Select ATARIHLER from icratakip where KARTNO=@kno";
            MySqlCommand kom = new MySqlCommand();
            kom.Connection = MainWindow.conn;
            kom.CommandText = sql;
            kom.Parameters.AddWithValue("@kno", kartNo);
            using(MySqlDataReader dr=kom.ExecuteReader())
            {
                while (dr.Read())
                {
                    try
                    {
                        sonuc = dr.GetString("ATARIHLER");
                    }
                    catch (Exception e)
                    {
                        return "";
                    }
                }
            }
            return sonuc;
        }
    }
}
