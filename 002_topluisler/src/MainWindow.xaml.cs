/*
 * A WPF window for changing many card records at once: it opens a MySQL connection when built, and
 * after its first render loads the status list, offices, expense types and all cards through VF,
 * showing the cards sorted by number. Six switcher methods are reached from both the tab areas and
 * their labels. Each records the active tab in konum, resets the layout and fields, and refills
 * the working set from the full card list. Listing narrows the full card list, or the expense rows
 * on the expense tab, by status text, card number range and takipTarih range, and the update
 * buttons then call VF once per card in that working set. After updating, most buttons reload the
 * card list, start a recalculation for the changed cards and list again with the same filters. The
 * Excel tab takes card numbers from the first column of a chosen workbook instead of the filters,
 * and several buttons write dbname back to ipdb.txt beside the program.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using MySql.Data.MySqlClient;
using System.Data.OleDb;
using System.IO;

namespace toplu_isler
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private string path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        /// <summary>
        /// Shared static connection, replaced on each TryMysqlConnect call; when Open fails it
        /// still holds the unopened connection object.
        /// </summary>
        public static MySqlConnection conn = null;
        /// <summary>
        /// Database name read from ipdb.txt on each connect attempt, and written back to that file
        /// by several update buttons.
        /// </summary>
        public static string dbname = "";
        public static string txtpath = AppDomain.CurrentDomain.BaseDirectory + "\\ipdb.txt";
        /// <summary>
        /// Index of the active tab, 0 to 5, set by the switcher methods. Each switcher returns at
        /// once when its tab is already active, so a repeated click keeps the fields and the
        /// working set. It starts at 0, so the first call of sifirinci does nothing.
        /// </summary>
        private int konum;
        /// <summary>
        /// Full card list, sorted by kartNo when first loaded; the update buttons reload it from VF
        /// without sorting, so Listele sorts its own result instead.
        /// </summary>
        private List<Veri> TumVeri;
        /// <summary>
        /// Working set the card update buttons act on. Listele and ExceldenListele fill it and the
        /// switchers reset it to all of TumVeri. After Listele it is the same list object that
        /// dg_liste shows, so clearing and refilling it also changes the grid's source.
        /// </summary>
        private List<Veri> degisecek;
        /// <summary>
        /// Expense types; their Id and Tur map between txt_masrafkodu and cmb_masrafkodu.
        /// </summary>
        private List<MasrafTur> masrafturleri;
        /// <summary>
        /// Offices; an office name chosen in a combo box is turned into its Id by searching this
        /// list.
        /// </summary>
        private List<IcraDaire> icraDaireleri;
        /// <summary>
        /// All expense rows, fetched again each time the expense tab is entered and after expenses
        /// are added.
        /// </summary>
        private List<Masraf> masraflar;
        /// <summary>
        /// One expense row per card, built from eklenecekMasraflar just before expenses are added.
        /// </summary>
        private List<Masraf> distinctmasraflar;
        /// <summary>
        /// Filtered expense rows that the expense button acts on; one card may appear in several
        /// rows.
        /// </summary>
        private List<Masraf> eklenecekMasraflar;
        VeriFonksiyonlar VF;
        /// <summary>
        /// Status list from VF. It is null until the window first renders and is passed to most VF
        /// calls that read or update cards.
        /// </summary>
        private string[] dosyaTurleri;
        private List<string> ttlerr;
        /// <summary>
        /// Card numbers read from the Excel sheet, in sheet order; null until a sheet is loaded and
        /// set back to null on entering the Excel tab.
        /// </summary>
        private List<int> ExcelKartlar;

        /// <summary>
        /// Builds the empty lists before InitializeComponent and tries the connection before the
        /// window renders, so the attempt is finished before Window_TopluIsler_ContentRendered
        /// starts loading data.
        /// </summary>
        public MainWindow()
        {
            konum = 0;
            TumVeri = new List<Veri>();
            degisecek = new List<Veri>();
            masrafturleri = new List<MasrafTur>();
            icraDaireleri = new List<IcraDaire>();
            masraflar = new List<Masraf>();
            distinctmasraflar = new List<Masraf>();
            eklenecekMasraflar = new List<Masraf>();
            VF = new VeriFonksiyonlar();
            dosyaTurleri = null;
            ttlerr = new List<string>();
            InitializeComponent();
            string[] args = Environment.GetCommandLineArgs();
            string server = "127.0.0.1", port = "3306";
            // args[0] is the program's own path, so a first argument sets the server and a second
            // the port; with only one argument the port stays 3306.
            if (args.Length > 1)
            {
                server = args[1];
                port = args.Length > 2 ? args[2] : port;
            }
            // A failed first attempt is tried once more; the second result is not checked and the
            // window opens either way.
            if (!TryMysqlConnect(port, server))
            {
                TryMysqlConnect(port, server);
            }
        }

        /// <summary>
        /// Rebuilds the connection string from ipdb.txt and the given server and port, then
        /// replaces the shared conn. Returns true when Open succeeds and false on a MySqlException;
        /// any other exception goes to the caller.
        /// </summary>
        public static Boolean TryMysqlConnect(string port, string server)
        {
            // Any read error, such as a missing file, falls back to the fixed name; otherwise the
            // file's whole text becomes the database name.
            try { dbname = File.ReadAllText(txtpath); }
            catch (Exception) { dbname = "DEFAULT_DATABASE"; }
            string connectionString = "server = " + server + "; port = " + port + "; userid = DB_USER; password=DB_PASSWORD; database = " + dbname + "; SSL Mode = None";


            try
            {
                conn = new MySqlConnection(connectionString);
                conn.Open();

                return true;
            }
            catch (MySqlException)
            {
                return false;
            }
        }
        /// <summary>
        /// Runs after the window's content has rendered. The status list is fetched first because
        /// the combo boxes and ListeGetir both take it.
        /// </summary>
        private void Window_TopluIsler_ContentRendered(object sender, EventArgs e)
        {
            dosyaTurleri = VF.DosyaTurleriGetir();
            icraDaireleri = VF.IcraDaireleriGetir();
            KartinStatusuComboBoxDoldur(dosyaTurleri);

            masrafturleri = VF.MasrafTuruGetir();
            // The combo shows type names only; Txt_masrafkodu_KeyUp and
            // Cmb_masrafkodu_DropDownClosed keep it and the code box in step.
            cmb_masrafkodu.ItemsSource = masrafturleri.Select(x => x.Tur).ToList();

            TumVeri = VF.ListeGetir(dosyaTurleri);
            TumVeri = TumVeri.OrderBy(x => x.kartNo).ToList();
            dg_liste.ItemsSource = TumVeri;
            // The working set starts as every card, so the update buttons act on the whole list
            // before any listing is done.
            degisecek.AddRange(TumVeri);

            // These two items must stay in this order: cmb_mastur.SelectedIndex, 0 or 1, is what
            // Btn_masrafdegis_Click passes to EkleMasraflar.
            cmb_mastur.Items.Add("Kapanış Tarihi");
            cmb_mastur.Items.Add("Ödeme Tarihi");


            lbl_durum.Content = TumVeri.Count.ToString() + " Kart";
        }

        /// <summary>
        /// Fills the three status combo boxes with an empty first entry, followed by each status
        /// converted by VF.turkcekarakterecevir. The empty entry means no status in Listele and in
        /// the Excel changes, and Btn_dosyadurumudegistir_Click refuses it. The converted text, not
        /// the raw status, is what DosyaTuruKodGetir later receives. Calling this twice would add
        /// the items twice.
        /// </summary>
        private void KartinStatusuComboBoxDoldur(string[] dtler)
        {
            cmb_dosyadurumu.Items.Add("");
            cmb_degisdosyadurumu.Items.Add("");
            cmb_degisdosyadurumu_EXCEL.Items.Add("");

            foreach (string item in dtler)
            {


                cmb_dosyadurumu.Items.Add(VF.turkcekarakterecevir(item));
                cmb_degisdosyadurumu.Items.Add(VF.turkcekarakterecevir(item));
                cmb_degisdosyadurumu_EXCEL.Items.Add(VF.turkcekarakterecevir(item));
            }
        }

        private void Btn_listele_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // dg_masraf is visible only on the expense tab, so its visibility picks which list
                // the filters run over.
                if (dg_masraf.Visibility == Visibility.Visible)
                {
                    MasrafListele();
                }
                else
                {
                    Listele();
                }
            }
            catch (Exception ex)
            {
                // A listing that fails half way leaves no cards to change, rather than a set
                // that the grid does not show.
                degisecek.Clear();
                eklenecekMasraflar.Clear();
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Replaces the Excel card list with the numbers in the first column of a chosen workbook,
        /// then fetches those cards. Each click starts a new Excel instance, and the finally block
        /// quits it, also after errors.
        /// </summary>
        private void Btn_exceldenlistele_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Office.Interop.Excel.Application xlApp = null;
            try
            {
                ExcelKartlar = new List<int>();
                dg_excel.ItemsSource = null;
                dg_excel.Items.Refresh();
                OpenFileDialog fDialog = new OpenFileDialog();
                fDialog.Filter = "Excel 97-2003 Dosyası|*.xls|Excel 2007 ve sonrası Dosyası|*.xlsx";
                fDialog.InitialDirectory = System.AppDomain.CurrentDomain.BaseDirectory;
                // The dialog result is not checked; a cancelled dialog leaves FileName empty, that
                // value goes to Workbooks.Open as it is, and any error it raises reaches the
                // message box.
                fDialog.ShowDialog();

                xlApp = new Microsoft.Office.Interop.Excel.Application();
                Microsoft.Office.Interop.Excel.Workbook wb = xlApp.Workbooks.Open(fDialog.FileName);
                // Excel collections count from 1, so this is the first sheet of the workbook.
                Microsoft.Office.Interop.Excel.Worksheet sht = wb.Sheets[1];

                // Rows and cells are counted within UsedRange, so column 1 here is the first used
                // column of the sheet.
                Microsoft.Office.Interop.Excel.Range rng = sht.UsedRange;
                int rowCount = rng.Rows.Count;
                int colCount = rng.Columns.Count;

                // Row 1 is skipped as a header; for example, a used range of 4 rows reads rows 2,
                // 3 and 4, giving three card numbers.
                for (int i = 2; i <= rowCount; i++)
                {
                    // An empty cell has a null Value2, so ToString throws. That error and a
                    // non-numeric cell are both swallowed, and the row adds card 0.
                    int kartNo = 0;
                    try
                    {
                        kartNo = Convert.ToInt32(rng.Cells[i, 1].Value2.ToString());

                    }
                    catch (Exception)
                    {
                    }


                    ExcelKartlar.Add(kartNo);
                }
                // The workbook is closed unsaved here, and Excel itself below, whether or not the
                // load succeeded.
                wb.Close(false);
                ExceldenListele(ExcelKartlar);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (xlApp != null)
                    xlApp.Quit();
            }
        }

        /// <summary>
        /// Rebuilds the working set with one fetched card per number, keeping sheet order and
        /// duplicates, so card 0 from an unreadable row is fetched too. Closing dates are converted
        /// before binding so that dg_excel shows kapanisTarihi filled in.
        /// </summary>
        public void ExceldenListele(List<int> ExcelKartlari)
        {
            degisecek.Clear();
            foreach (int item in ExcelKartlari)
            {
                degisecek.Add(VF.TekGetir(dosyaTurleri, item));
            }
            degisecek = KapanisTarihleriEncode(degisecek);
            dg_excel.ItemsSource = degisecek;
            dg_excel.Items.Refresh();
        }

        /// <summary>
        /// Rebuilds the working set from TumVeri and applies three optional filters in turn: status
        /// text, card number range and takipTarih range. Each range is inclusive. With only one end
        /// given the other end is open, and a start above the end leaves nothing. For example,
        /// first 100 and last 200 keeps cards 100 to 200.
        /// </summary>
        public void Listele()
        {
            degisecek.Clear();
            degisecek.AddRange(TumVeri);
            if (cmb_dosyadurumu.Text != "")
            {
                // Case-insensitive substring match: any status containing the typed text is kept,
                // so a short text can match several statuses. Only the typed text is trimmed.
                degisecek = degisecek.Where(x => x.kartinStatusu.ToLower().Contains(cmb_dosyadurumu.Text.ToLower().Trim())).ToList();
            }
            if (txt_ilkkarttno.Text != "" && txt_sonkartno.Text != "")
            {
                // Non-numeric card numbers throw a FormatException, which the callers show as a
                // message.
                int ilk = Convert.ToInt32(txt_ilkkarttno.Text);
                int son = Convert.ToInt32(txt_sonkartno.Text);
                degisecek = degisecek.Where(x => x.kartNo >= ilk && x.kartNo <= son).ToList();
            }
            else if (txt_ilkkarttno.Text != "")
            {
                int ilk = Convert.ToInt32(txt_ilkkarttno.Text);
                degisecek = degisecek.Where(x => x.kartNo >= ilk).ToList();
            }
            else if (txt_sonkartno.Text != "")
            {
                int son = Convert.ToInt32(txt_sonkartno.Text);
                degisecek = degisecek.Where(x => x.kartNo <= son).ToList();
            }
            // Picker text is parsed in the current culture and compared as a full DateTime, so a
            // takipTarih with a time of day on the end date falls after the end and is dropped.
            if (dp_takiptarihi.Text != "" && dp_sontakiptarihi.Text != "")
            {
                DateTime ilk = Convert.ToDateTime(dp_takiptarihi.Text);
                DateTime son = Convert.ToDateTime(dp_sontakiptarihi.Text);
                degisecek = degisecek.Where(x => x.takipTarih >= ilk && x.takipTarih <= son).ToList();
            }
            else if (dp_takiptarihi.Text != "")
            {
                DateTime ilk = Convert.ToDateTime(dp_takiptarihi.Text);
                degisecek = degisecek.Where(x => x.takipTarih >= ilk).ToList();
            }
            else if (dp_sontakiptarihi.Text != "")
            {
                DateTime son = Convert.ToDateTime(dp_sontakiptarihi.Text);
                degisecek = degisecek.Where(x => x.takipTarih <= son).ToList();
            }
            // Sorted here because TumVeri is reloaded unsorted after updates.
            degisecek = degisecek.OrderBy(x => x.kartNo).ToList();
            // Items.Refresh is needed because a plain List does not tell the grid it changed, for
            // example when the same list object is bound again.
            dg_liste.ItemsSource = degisecek;
            dg_liste.Items.Refresh();
            lbl_durum.Content = degisecek.Count.ToString() + " Kart";
        }

        /// <summary>
        /// Same filters as Listele, run over masraflar into eklenecekMasraflar. The filters work on
        /// expense rows, but the label counts cards.
        /// </summary>
        public void MasrafListele()
        {
            eklenecekMasraflar.Clear();

            eklenecekMasraflar.AddRange(masraflar);
            if (cmb_dosyadurumu.Text != "")
            {
                eklenecekMasraflar = eklenecekMasraflar.Where(x => x.kartinStatusu.ToLower().Contains(cmb_dosyadurumu.Text.ToLower().Trim())).ToList();
            }
            if (txt_ilkkarttno.Text != "" && txt_sonkartno.Text != "")
            {
                int ilk = Convert.ToInt32(txt_ilkkarttno.Text);
                int son = Convert.ToInt32(txt_sonkartno.Text);
                eklenecekMasraflar = eklenecekMasraflar.Where(x => x.kartNo >= ilk && x.kartNo <= son).ToList();
            }
            else if (txt_ilkkarttno.Text != "")
            {
                int ilk = Convert.ToInt32(txt_ilkkarttno.Text);
                eklenecekMasraflar = eklenecekMasraflar.Where(x => x.kartNo >= ilk).ToList();
            }
            else if (txt_sonkartno.Text != "")
            {
                int son = Convert.ToInt32(txt_sonkartno.Text);
                eklenecekMasraflar = eklenecekMasraflar.Where(x => x.kartNo <= son).ToList();
            }
            if (dp_takiptarihi.Text != "" && dp_sontakiptarihi.Text != "")
            {
                DateTime ilk = Convert.ToDateTime(dp_takiptarihi.Text);
                DateTime son = Convert.ToDateTime(dp_sontakiptarihi.Text);
                eklenecekMasraflar = eklenecekMasraflar.Where(x => x.takipTarih >= ilk && x.takipTarih <= son).ToList();
            }
            else if (dp_takiptarihi.Text != "")
            {
                DateTime ilk = Convert.ToDateTime(dp_takiptarihi.Text);
                eklenecekMasraflar = eklenecekMasraflar.Where(x => x.takipTarih >= ilk).ToList();
            }
            else if (dp_sontakiptarihi.Text != "")
            {
                DateTime son = Convert.ToDateTime(dp_sontakiptarihi.Text);
                eklenecekMasraflar = eklenecekMasraflar.Where(x => x.takipTarih <= son).ToList();
            }
            eklenecekMasraflar = eklenecekMasraflar.OrderBy(x => x.kartNo).ToList();
            dg_masraf.ItemsSource = eklenecekMasraflar;
            dg_masraf.Items.Refresh();
            // A card can have several rows: rows for cards 5, 5 and 7 show "2 Kart".
            int kartSayisi = eklenecekMasraflar.Select(k => k.kartNo).Distinct().Count();
            lbl_durum.Content = kartSayisi.ToString() + " Kart";
        }

        /// <summary>
        /// The tab areas and the Label_MouseLeftButtonDown handlers lead to the same six switchers,
        /// so clicking either part of a tab has the same effect.
        /// </summary>
        private void DosyaTuru_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            sifirinci();
        }

        private void TakipTarihi_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            birinci();
        }

        private void KapanisTarihi_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ikinci();
        }

        private void TopluMasraf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ucuncu();
        }

        private void TopluIcraDairesi_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            dorduncu();
        }

        private void Sekme_excel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            besinci();
        }

        /// <summary>
        /// Resets the layout to the card grid with every panel hidden; each switcher then shows its
        /// own grid and panel. Grid_Excel is pushed out of view by a wide margin instead of being
        /// hidden, and besinci moves it back. The indexes 5 to 8 refer to dg_liste's column
        /// positions, so reordering the columns changes what these lines hide.
        /// </summary>
        public void HepsiniGizle()
        {
            Grid_Excel.Margin = new Thickness(995, -195, -895, 0);
            dg_liste.Visibility = Visibility.Visible;
            dg_masraf.Visibility = Visibility.Hidden;
            dosyaTuruGrid.Visibility = Visibility.Hidden;
            takipTarihiGrid.Visibility = Visibility.Hidden;
            kapanisTarihiGrid.Visibility = Visibility.Hidden;
            topluMasrafGrid.Visibility = Visibility.Hidden;
            topluIcraDairesiGrid.Visibility = Visibility.Hidden;
            birpanel.Visibility = Visibility.Hidden;
            ikipanel.Visibility = Visibility.Hidden;
            ucpanel.Visibility = Visibility.Hidden;
            dortpanel.Visibility = Visibility.Hidden;
            bespanel.Visibility = Visibility.Hidden;
            altipanel.Visibility = Visibility.Hidden;
            yedipanel.Visibility = Visibility.Hidden;
            dg_liste.Columns[5].Visibility = Visibility.Collapsed;
            dg_liste.Columns[6].Visibility = Visibility.Collapsed;
            dg_liste.Columns[7].Visibility = Visibility.Collapsed;
            dg_liste.Columns[8].Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Sets the chosen status on every card in the working set, then reloads TumVeri,
        /// recalculates the changed cards and lists again. Because Listele reapplies the current
        /// filters, a card whose new status no longer matches the status filter drops out of the
        /// list.
        /// </summary>
        private void Btn_dosyadurumudegistir_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            if (cmb_degisdosyadurumu.Text == "")
            {
                MessageBox.Show("Lütfen güncellemek istediğniz Dosya Durumu seçiniz.");
                this.Cursor = Cursors.Arrow;
            }
            else
            {
                if (degisecek == null || degisecek.Count == 0)
                {
                    MessageBox.Show("Bu filtreye ait kart bulunmamaktadır.");
                }
                else
                {
                    try
                    {
                        foreach (Veri item in degisecek)
                        {
                            // The code is looked up from the combo text on each pass, with the
                            // same arguments each time.
                            VF.GuncelleKartStatusu(item.kartNo, VF.DosyaTuruKodGetir(dosyaTurleri, cmb_degisdosyadurumu.Text));

                        }
                        TumVeri.Clear();
                        TumVeri = VF.ListeGetir(dosyaTurleri);
                        // The recalculation takes its numbers from the old working set, before
                        // Listele replaces it.
                        VF.HesaplamaBaslat(degisecek.Select(tt => tt.kartNo).ToList());
                        MessageBox.Show("Dosya Durumları Güncellenmiştir.");
                        Listele();
                    }
                    catch (Exception ex)
                    {
                        this.Cursor = Cursors.Arrow;
                        MessageBox.Show(ex.Message);
                    }
                    // Written only when the working set had cards, also after an error.
                    File.WriteAllText(txtpath, dbname);
                }
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Sets one takipTarih on every card in the working set, then reloads, recalculates and
        /// lists again.
        /// </summary>
        private void Btn_takiptarihidegistir_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            if (dp_takiptarihi2.Text == "")
            {
                MessageBox.Show("Lütfen takip tarihi giriniz.");
                this.Cursor = Cursors.Arrow;
            }
            else
            {
                if (degisecek == null || degisecek.Count == 0)
                {
                    MessageBox.Show("Bu filtreye ait kart bulunmamaktadır.");
                }
                else
                {

                    try
                    {
                        foreach (Veri item in degisecek)
                        {
                            // Parsed inside the loop, so unreadable picker text throws on the
                            // first card, before any card is updated.
                            DateTime takipTarihi = Convert.ToDateTime(dp_takiptarihi2.Text);
                            VF.GuncelleTakipTarihi(item.kartNo, takipTarihi);
                        }
                        TumVeri.Clear();
                        TumVeri = VF.ListeGetir(dosyaTurleri);
                        MessageBox.Show("Takip Tarihleri Güncellenmiştir.");
                        VF.HesaplamaBaslat(degisecek.Select(x => x.kartNo).ToList());
                        Listele();

                    }
                    catch (Exception ex)
                    {
                        this.Cursor = Cursors.Arrow;
                        MessageBox.Show(ex.Message);
                    }

                }
                // Unlike in the status button, this write also runs when the working set is empty.
                File.WriteAllText(txtpath, dbname);
                this.Cursor = Cursors.Arrow;
            }
        }
        /// <summary>
        /// The office and the file number are applied in two separate passes; when both are given,
        /// each pass reloads, shows its own message and lists again. This method starts no
        /// recalculation and does not write ipdb.txt.
        /// </summary>
        private void Btn_icradairesidegistir_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            // The office and the file number are each optional; only both empty is refused.
            if (cmb_icradairesi.Text == "" && txt_ilkdosyano.Text == "")
            {
                MessageBox.Show("Lütfen İcra Dairesi seçiniz.");
                this.Cursor = Cursors.Arrow;
            }
            else
            {
                if (degisecek == null || degisecek.Count == 0)
                {
                    MessageBox.Show("Bu filtreye ait kart bulunmamaktadır.");
                }
                else if (cmb_icradairesi.Text != "")
                {

                    try
                    {
                        foreach (Veri item in degisecek)
                        {
                            VF.GuncelleIcraDairesi(item.kartNo, cmb_icradairesi.Text);
                            // The office Id is found by name in icraDaireleri; a name that matches
                            // no office gives 0, which is what GuncelleAIcraDairesi then receives.
                            int aId = icraDaireleri.Where(x => x.DaireAdi == cmb_icradairesi.Text).Select(x => x.Id).FirstOrDefault();
                            VF.GuncelleAIcraDairesi(item.kartNo, aId);
                        }
                        TumVeri.Clear();
                        TumVeri = VF.ListeGetir(dosyaTurleri);
                        MessageBox.Show("İcra Dairesi Bilgileri Güncellenmiştir.");
                        Listele();

                    }
                    catch (Exception ex)
                    {
                        this.Cursor = Cursors.Arrow;
                        MessageBox.Show(ex.Message);
                    }
                }
                if (txt_ilkdosyano.Text != "")
                {

                    try
                    {
                        // The second pass runs over the working set as Listele left it after the
                        // first pass.
                        foreach (Veri item in degisecek)
                        {
                            VF.GuncelleIcraDosyaNo(item.kartNo, txt_ilkdosyano.Text);
                        }
                        TumVeri.Clear();
                        TumVeri = VF.ListeGetir(dosyaTurleri);
                        MessageBox.Show("İcra Dairesi Bilgileri Güncellenmiştir.");
                        Listele();

                    }
                    catch (Exception ex)
                    {
                        this.Cursor = Cursors.Arrow;
                        MessageBox.Show(ex.Message);
                    }
                }
                if (cmb_icradairesi.Text == "" && txt_ilkdosyano.Text == "")
                {
                    MessageBox.Show("Lütfen İcra Dairesi ve İcra Dosya No bilgilerinden birisini giriniz.");
                }
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Sets one closing date on every card in the working set, then reloads, converts the
        /// closing dates, recalculates and lists again.
        /// </summary>
        private void Btn_kapanistardegistir_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            if (dp_kapanistarhi2.Text == "")
            {
                MessageBox.Show("Lütfen kapanış tarihi giriniz.");
                this.Cursor = Cursors.Arrow;
            }
            else
            {
                if (degisecek == null || degisecek.Count == 0)
                {
                    MessageBox.Show("Bu filtreye ait kart bulunmamaktadır.");
                }
                else
                {

                    try
                    {
                        foreach (Veri item in degisecek)
                        {
                            // Parsed on each pass, so unreadable text throws on the first card,
                            // before anything is sent.
                            DateTime kapanisTarihi = Convert.ToDateTime(dp_kapanistarhi2.Text);
                            // The new date is sent as text that Convert.ToDateTime reads, together
                            // with the card's current encoded closing date.
                            VF.GuncelleKapanisTarihi(item.kartNo, kapanisTarihi.ToString(), item.kapanisTarihiEnc);
                        }
                        TumVeri.Clear();
                        TumVeri = VF.ListeGetir(dosyaTurleri);
                        // TumVeri is converted again after reloading so the closing date column
                        // has values; the list is changed in place, so the return value is not
                        // needed.
                        KapanisTarihleriEncode(TumVeri);
                        VF.HesaplamaBaslat(degisecek.Select(i => i.kartNo).ToList());
                        MessageBox.Show("Kapanış Tarihleri Güncellenmiştir.");

                        Listele();

                    }
                    catch (Exception ex)
                    {
                        this.Cursor = Cursors.Arrow;
                        MessageBox.Show(ex.Message);
                    }

                }
                File.WriteAllText(txtpath, dbname);
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Starts only the recalculation, for the card numbers in the current working set, without
        /// changing any field.
        /// </summary>
        private void Btn_hesapla_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            if (degisecek == null || degisecek.Count == 0)
            {
                MessageBox.Show("Bu filtreye ait kart bulunmamaktadır.");
            }
            else
            {
                try
                {
                    VF.HesaplamaBaslat(degisecek.Select(x => x.kartNo).ToList());
                    MessageBox.Show("Hesaplama Tamamlanmıştır.");
                }
                catch (Exception ex)
                {
                    this.Cursor = Cursors.Arrow;
                    MessageBox.Show(ex.Message);
                }
                File.WriteAllText(txtpath, dbname);
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Adds one expense to each card in the filtered expense rows. Code, amount, date and type
        /// are required, while txt_aciklama and txt_maskim may be empty.
        /// </summary>
        private void Btn_masrafdegis_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            if (txt_masrafkodu.Text == "" || txt_masrafmiktar.Text == "" || dp_masraftarihi.Text == "" || cmb_mastur.Text == "")
            {
                MessageBox.Show("Lütfen masraf kodu, miktar, masraf tarihi ve tür giriniz.");
                this.Cursor = Cursors.Arrow;
            }
            else
            {
                if (eklenecekMasraflar == null || eklenecekMasraflar.Count == 0)
                {
                    MessageBox.Show("Bu filtreye ait kart bulunmamaktadır.");
                }
                else
                {
                    try
                    {
                        // Amount and date are parsed before the loop, so bad input stops the
                        // button before anything is added; the amount uses the current culture's
                        // decimal separator.
                        double miktar = Convert.ToDouble(txt_masrafmiktar.Text);
                        DateTime masrafTarihi = Convert.ToDateTime(dp_masraftarihi.Text);
                        // A card can have several expense rows; each card gets the new expense once.
                        distinctmasraflar = eklenecekMasraflar.GroupBy(x => x.kartNo).Select(x => x.First()).ToList();
                        // For rows of cards 5, 5 and 7, EkleMasraflar runs twice: once with the
                        // first row of card 5 and once with card 7.
                        foreach (Masraf item in distinctmasraflar)
                        {
                            VF.EkleMasraflar(item, txt_masrafkodu.Text, miktar, masrafTarihi, txt_aciklama.Text, txt_maskim.Text, cmb_mastur.SelectedIndex);
                        }
                        VF.HesaplamaBaslat(distinctmasraflar.Select(x => x.kartNo).ToList());
                        // masraflar is fetched again so that MasrafListele filters rows that
                        // include the new expenses.
                        masraflar = VF.MasraflarGetir(dosyaTurleri, masrafturleri);
                        MessageBox.Show("Masraflar Eklenmiştir.");
                        MasrafListele();
                    }
                    catch (Exception ex)
                    {
                        this.Cursor = Cursors.Arrow;
                        MessageBox.Show(ex.Message);
                    }
                }
                File.WriteAllText(txtpath, dbname);
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Applies every non-empty field on the Excel tab to the cards that were loaded from the
        /// sheet. Fields left empty are skipped; with no sheet loaded nothing is changed.
        /// </summary>
        private void Btn_ExcelDegis_Click(object sender, RoutedEventArgs e)
        {
            // ExcelKartlar is null from entering the tab until a sheet is loaded, so this also
            // blocks changes after a tab switch.
            if (ExcelKartlar == null || ExcelKartlar.Count == 0)
            {
                MessageBox.Show("Bu filtreye ait kart bulunmamaktadır.");
                return;
            }
            // Only the status text is trimmed; the other fields are used as they are.
            string dsty = cmb_degisdosyadurumu_EXCEL.Text.Trim();
            string icradairesi = cmb_icradairesi_EXCEL.Text;
            string kpntrh = dp_kapanistarhi_EXCEL.Text;
            string tkptrh = dp_takiptarihi_EXCEL.Text;
            string icradosyano = txt_icradosyano_EXCEL.Text;
            try
            {
                // Fields are sent in a fixed order: status, office, file number, closing date,
                // takipTarih. They act on degisecek, the cards fetched for the sheet, while the
                // recalculation below uses the raw sheet numbers.
                if (dsty != "")
                {
                    foreach (Veri item in degisecek)
                    {
                        int m = VF.DosyaTuruKodGetir(dosyaTurleri, dsty);
                        VF.GuncelleKartStatusu(item.kartNo, m);
                    }
                }
                if (icradairesi != "")
                {
                    foreach (Veri item in degisecek)
                    {

                        VF.GuncelleIcraDairesi(item.kartNo, icradairesi);
                        int aId = icraDaireleri.Where(x => x.DaireAdi == icradairesi).Select(x => x.Id).FirstOrDefault();
                        VF.GuncelleAIcraDairesi(item.kartNo, aId);
                    }
                }
                if (icradosyano != "")
                {
                    foreach (Veri item in degisecek)
                    {
                        VF.GuncelleIcraDosyaNo(item.kartNo, icradosyano);
                    }
                }
                if (kpntrh != "")
                {
                    foreach (Veri item in degisecek)
                    {
                        // Each card's current dates are fetched by its number as text and sent
                        // with the raw picker text, while the closing date tab sends the text of a
                        // parsed DateTime.
                        string atarihler = VF.TarihlerGetir(item.kartNo.ToString());

                        VF.GuncelleKapanisTarihi(item.kartNo, kpntrh, atarihler);
                    }
                }
                if (tkptrh != "")
                {
                    foreach (Veri item in degisecek)
                    {

                        // Parsed per card inside the last loop, so unreadable text stops the
                        // method after the earlier fields were already sent.
                        VF.GuncelleTakipTarihi(item.kartNo, Convert.ToDateTime(tkptrh));
                    }
                }
                VF.HesaplamaBaslat(ExcelKartlar);
                MessageBox.Show("Değişiklikler Kaydedilmiştir.");
                File.WriteAllText(txtpath, dbname);
                // Fetches the cards again so the grid shows the saved values.
                ExceldenListele(ExcelKartlar);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Fills kapanisTarihi on each record from Encode.sqlktc of its kapanisTarihiEnc and
        /// removes any "00:00:00", so a midnight time is not shown. The records are changed in
        /// place and the same list is returned, so callers may use or ignore the result.
        /// </summary>
        public List<Veri> KapanisTarihleriEncode(List<Veri> veriler)
        {
            foreach (Veri item in veriler)
            {
                item.kapanisTarihi = Encode.sqlktc(item.kapanisTarihiEnc).Replace("00:00:00", "");

            }
            return veriler;
        }

        /// <summary>
        /// Collapses columns 5 to 9 of dg_liste, one column more than HepsiniGizle.
        /// </summary>
        private void HideTheColumns()
        {
            dg_liste.Columns[5].Visibility = Visibility.Collapsed;
            dg_liste.Columns[6].Visibility = Visibility.Collapsed;
            dg_liste.Columns[7].Visibility = Visibility.Collapsed;
            dg_liste.Columns[8].Visibility = Visibility.Collapsed;
            dg_liste.Columns[9].Visibility = Visibility.Collapsed;
        }

        private void Txt_ilkdosyano_KeyUp(object sender, KeyEventArgs e)
        {
            // After four characters are typed, a "/" is appended and the caret is moved after it;
            // for example, "1234" becomes "1234/". Backspace back to four characters adds no
            // slash, so the entry can be shortened. Both file number boxes use this handler, so it
            // works on the box that raised it.
            TextBox kutu = (TextBox)sender;
            if (kutu.Text.Count() == 4 && e.Key != Key.Back)
            {
                kutu.Text = kutu.Text + "/";
                kutu.SelectionStart = 5;
            }
        }

        /// <summary>
        /// Runs on every key: a typed code that matches an expense type Id puts that type's name in
        /// the combo box. Non-numeric text makes Convert.ToInt32 throw inside the query; the error
        /// is ignored and the combo is left as it was. A number with no match sets the combo text
        /// to null.
        /// </summary>
        private void Txt_masrafkodu_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                string tur = masrafturleri.Where(x => x.Id == Convert.ToInt32(txt_masrafkodu.Text)).Select(x => x.Tur).FirstOrDefault();
                cmb_masrafkodu.Text = tur;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Works the other way from Txt_masrafkodu_KeyUp: the chosen type name is looked up and its
        /// Id written to the code box. A text that matches no type gives 0, so the box shows "0".
        /// </summary>
        private void Cmb_masrafkodu_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                int kod = masrafturleri.Where(x => x.Tur == cmb_masrafkodu.Text).Select(x => x.Id).FirstOrDefault();
                txt_masrafkodu.Text = kod.ToString();
            }
            catch (Exception) { }
        }

        private void Btn_demoExcel_Click(object sender, RoutedEventArgs e)
        {
            // Opens Explorer on the excel folder beside the program; this local path is separate
            // from the Desktop path field.
            string path = AppDomain.CurrentDomain.BaseDirectory;
            System.Diagnostics.Process.Start("explorer.exe", path + "\\excel\\");
        }

        /// <summary>
        /// Walks the visual tree depth first and yields every descendant of type T, a parent before
        /// its children, including matches nested inside other matches. It is lazy, so the tree is
        /// walked as the caller iterates, and a null root yields nothing. Only elements present in
        /// the visual tree are found.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// Empties the text of every TextBox and ComboBox found under the window, so switching tabs
        /// starts with blank filters and fields.
        /// </summary>
        private void ClearAll()
        {
            foreach (var textbox in FindVisualChildren<TextBox>(this))
            {
                textbox.Clear();
            }
            foreach (var combobox in FindVisualChildren<ComboBox>(this))
            {
                combobox.Text = string.Empty;
            }
        }

        /// <summary>
        /// Switches to tab 0 and resets the working set to all cards; the label reads the grid's
        /// own item count, not the working set's.
        /// </summary>
        private void sifirinci()
        {
            if (konum == 0)
            {
                return;
            }
            konum = 0;
            HepsiniGizle();
            ClearAll();
            degisecek.Clear();
            degisecek.AddRange(TumVeri);
            lbl_durum.Content = dg_liste.Items.Count + " Kart";
            dosyaTuruGrid.Visibility = Visibility.Visible;
            birpanel.Visibility = Visibility.Visible;
            dosyaTuruGrid.Margin = new Thickness(224, 322, 0, 0);
            // Column 5 is shown only on this tab.
            dg_liste.Columns[5].Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Switches to tab 1 with the same reset as sifirinci; no extra column is shown.
        /// </summary>
        private void birinci()
        {
            if (konum == 1)
            {
                return;
            }
            konum = 1;
            HepsiniGizle();
            ClearAll();
            degisecek.Clear();
            degisecek.AddRange(TumVeri);
            lbl_durum.Content = dg_liste.Items.Count + " Kart";
            takipTarihiGrid.Visibility = Visibility.Visible;
            ikipanel.Visibility = Visibility.Visible;
            takipTarihiGrid.Margin = new Thickness(224, 322, 0, 0);

        }
        /// <summary>
        /// Switches to tab 2, showing the wait cursor during the date conversion, and shows column
        /// 6.
        /// </summary>
        private void ikinci()
        {
            if (konum == 2)
            {
                return;
            }
            konum = 2;
            this.Cursor = Cursors.Wait;
            // Closing dates are converted before the working set is copied, so the working set
            // shows converted values. Each entry decodes the packed form again.
            TumVeri = KapanisTarihleriEncode(TumVeri);
            degisecek.Clear();
            degisecek.AddRange(TumVeri);
            lbl_durum.Content = dg_liste.Items.Count + " Kart";
            HepsiniGizle();
            ClearAll();
            kapanisTarihiGrid.Visibility = Visibility.Visible;
            ucpanel.Visibility = Visibility.Visible;
            kapanisTarihiGrid.Margin = new Thickness(224, 322, 0, 0);
            dg_liste.Columns[6].Visibility = Visibility.Visible;
            this.Cursor = Cursors.Arrow;

        }
        /// <summary>
        /// Switches to the expense tab. Expense rows are fetched again on each entry, and dg_masraf
        /// replaces dg_liste, which also makes Btn_listele_Click run MasrafListele.
        /// </summary>
        private void ucuncu()
        {
            if (konum==3)
            {
                return;
            }
            konum = 3;
            masraflar = VF.MasraflarGetir(dosyaTurleri, masrafturleri);
            eklenecekMasraflar.Clear();
            eklenecekMasraflar.AddRange(masraflar);
            HepsiniGizle();
            ClearAll();
            dg_liste.Visibility = Visibility.Hidden;
            dg_masraf.Visibility = Visibility.Visible;
            dg_masraf.ItemsSource = masraflar;
            // Here the label counts expense rows; MasrafListele counts distinct card numbers
            // instead.
            lbl_durum.Content = dg_masraf.Items.Count + " Kart";
            topluMasrafGrid.Visibility = Visibility.Visible;
            dortpanel.Visibility = Visibility.Visible;
            topluMasrafGrid.Margin = new Thickness(224, 322, 0, 0);
        }
        /// <summary>
        /// Switches to tab 4, binding office names to cmb_icradairesi and showing columns 7 and 8.
        /// </summary>
        private void dorduncu()
        {
            if (konum==4)
            {
                return;
            }
            konum = 4;
            cmb_icradairesi.ItemsSource = icraDaireleri.Select(x => x.DaireAdi).ToList();
            degisecek.Clear();
            degisecek.AddRange(TumVeri);
            lbl_durum.Content = dg_liste.Items.Count + " Kart";
            HepsiniGizle();
            ClearAll();
            topluIcraDairesiGrid.Visibility = Visibility.Visible;
            bespanel.Visibility = Visibility.Visible;
            topluIcraDairesiGrid.Margin = new Thickness(224, 322, 0, 0);
            dg_liste.Columns[7].Visibility = Visibility.Visible;
            dg_liste.Columns[8].Visibility = Visibility.Visible;
        }
        /// <summary>
        /// The Excel tab leaves the card list and the working set unchanged until a sheet is
        /// loaded, and forgets a sheet loaded on an earlier visit, so changes wait for a new load.
        /// </summary>
        private void besinci()
        {
            if (konum==5)
            {
                return;
            }
            ExcelKartlar = null;
            HepsiniGizle();
            ClearAll();
            konum = 5;
            yedipanel.Visibility = Visibility.Visible;
            cmb_icradairesi_EXCEL.ItemsSource = icraDaireleri.Select(x => x.DaireAdi).ToList();
            // Brings Grid_Excel back into view; HepsiniGizle moves it away again on the next
            // switch.
            Grid_Excel.Margin = new Thickness(224, 14, 0, 0);
        }

        /// <summary>
        /// The label handlers lead to the same switchers as the tab-area handlers.
        /// </summary>
        private void Label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            sifirinci();
        }

        private void Label_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            birinci();
        }

        private void Label_MouseLeftButtonDown_2(object sender, MouseButtonEventArgs e)
        {
            ikinci();
        }

        private void Label_MouseLeftButtonDown_3(object sender, MouseButtonEventArgs e)
        {
            ucuncu();
        }

        private void Label_MouseLeftButtonDown_4(object sender, MouseButtonEventArgs e)
        {
            dorduncu();
        }

        private void Label_MouseLeftButtonDown_5(object sender, MouseButtonEventArgs e)
        {
            besinci();
        }
    }
}
