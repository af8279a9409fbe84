/*
 * On first render, the window varies the last octet of the local IPv4 address from 1 to 255 and
 * treats hosts that accept port 8082 as candidates. For each candidate it resolves a name, picks a
 * port from a fixed list, and adds it to Bilgisayarlar and the machine combo box. If the fast pass
 * keeps nothing, it repeats the scan with longer waits. The connect button writes one line of
 * choice info to bilgi.txt and shuts the application down. The checkbox handlers decide which
 * combo is enabled, and that decides which format is written.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Point = System.Windows.Point;

namespace Bulucu
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Filled by the scan and searched by pcName when the button is clicked.
        /// </summary>
        List<Bilgisayar> Bilgisayarlar;
        /// <summary>
        /// Written to bilgi.txt in one of three forms: "-1|ANA|8080", "E|ana|&lt;port&gt;" or
        /// "&lt;ip&gt;|&lt;port&gt;".
        /// </summary>
        string pcInfo;
        string localIpTam;

        public MainWindow()
        {
            Bilgisayarlar = new List<Bilgisayar>();
            pcInfo = "";
            localIpTam = "";
            InitializeComponent();

        }
        private void Main_window_ContentRendered(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            // Choices for the main-machine mode; the text picked here becomes the port in
            // "E|ana|<port>".
            cmb_port.Items.Add("8080");
            cmb_port.Items.Add("10112");
            cmb_port.Items.Add("404");

            Fonksiyonlar fonk = new Fonksiyonlar();
            // Every port is probed without breaking, so the last open one wins. For example, if
            // 3306 and 3333 are open the result is "3333", and if none is open it stays "8080".
            int[] ports = { 3306, 3309, 3333 };
            bool calisti = false;

            String localIp = fonk.GetLocalIPAddress();
            localIpTam = localIp;
            int lastDotIndex = localIp.LastIndexOf(@".");
            localIp = localIp.Substring(0, lastDotIndex + 1);
            // Probes hosts 1 to 255 on port 8082 with a 10 ms wait each; this runs on the UI
            // thread, so the window stays frozen until done.
            for (int i = 1; i < 256; i++)
            {
                if (fonk.ConnectHost(localIp + i.ToString(), 8082, 0.01))
                {
                    Bilgisayar bilgisayar = new Bilgisayar();

                    bilgisayar.ipAdress = localIp + i.ToString();
                    bilgisayar.pcName = fonk.GetMachineNameFromIPAddress(bilgisayar.ipAdress);
                    // A name containing NAS is skipped; the scan goes on with the next host.
                    if (bilgisayar.pcName.Contains("NAS"))
                        continue;

                    bilgisayar.port = "8080";
                    for (int port_no = 0; port_no < ports.Length; port_no++)
                    {
                        int port = ports[port_no];
                        bool portUsing = fonk.ConnectHost(bilgisayar.ipAdress, port, 0.01);
                        if (portUsing)
                        {
                            bilgisayar.port = port.ToString();
                        }
                    }

                    // Every ".local" in the name is removed, so "PC1.local" is listed as "PC1".
                    bilgisayar.pcName = bilgisayar.pcName.Replace(".local", "");
                    Bilgisayarlar.Add(bilgisayar);
                    // The combo shows names only. The click handler finds the host by name, so if
                    // two hosts share a name, the first one added is used.
                    cmb_bilgisayarlar.Items.Add(bilgisayar.pcName);
                    // Set only for hosts that pass the NAS filter, so a scan that hits only NAS
                    // hosts still triggers the second pass.
                    calisti = true;
                }
            }
            if (!calisti)
            {
                // Same scan with 100 ms waits. It never sets calisti, so the fallback below is
                // applied even when this pass finds hosts.
                for (int i = 1; i < 256; i++)
                {
                    if (fonk.ConnectHost(localIp + i.ToString(), 8082, 0.1))
                    {
                        Bilgisayar bilgisayar = new Bilgisayar();

                        bilgisayar.ipAdress = localIp + i.ToString();
                        bilgisayar.pcName = fonk.GetMachineNameFromIPAddress(bilgisayar.ipAdress);
                        if (bilgisayar.pcName.Contains("NAS"))
                            continue;

                        bilgisayar.port = "8080";
                        for (int port_no = 0; port_no < ports.Length; port_no++)
                        {
                            int port = ports[port_no];
                            bool portUsing = fonk.ConnectHost(bilgisayar.ipAdress, port, 0.1);
                            if (portUsing)
                            {
                                bilgisayar.port = port.ToString();
                            }
                        }

                        bilgisayar.pcName = bilgisayar.pcName.Replace(".local", "");
                        Bilgisayarlar.Add(bilgisayar);
                        cmb_bilgisayarlar.Items.Add(bilgisayar.pcName);
                    }
                }
            }

            // Used when the first pass found nothing; overwritten on click unless no machine is
            // chosen.
            if (!calisti)
            {
                pcInfo = "-1|ANA|8080";
            }


            lbl_AnaBilgisayar.Content = "ANA BİLGİSAYAR";

            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void Btn_baglan_Click(object sender, RoutedEventArgs e)
        {
            // cmb_port is enabled only while the checkbox is checked, so this check stands for the
            // main-machine mode.
            if (cmb_port.IsEnabled)
            {
                pcInfo = "E|ana|" + cmb_port.Text;
            }
            else if (cmb_bilgisayarlar.SelectedItem != null)
            {
                // With no machine chosen, pcInfo keeps what the scan left in it.
                Bilgisayar bilgisayar = Bilgisayarlar.Where(x => x.pcName == cmb_bilgisayarlar.SelectedItem.ToString()).FirstOrDefault();
                // FirstOrDefault is matched against the displayed name, which always comes from
                // this list.
                pcInfo = bilgisayar.ipAdress + "|" + bilgisayar.port;
            }

            string dosyaYolu = AppDomain.CurrentDomain.BaseDirectory + @"bilgi.txt";
            // Overwrites the file in the application's base directory on every click.
            File.WriteAllText(dosyaYolu, pcInfo);
            // The application exits right after writing, so the file is its only output.
            System.Windows.Application.Current.Shutdown();

        }

        private void Ch_anabilgisayar_Checked(object sender, RoutedEventArgs e)
        {
            cmb_port.IsEnabled = true;
            cmb_bilgisayarlar.IsEnabled = false;
        }

        private void Ch_anabilgisayar_Unchecked(object sender, RoutedEventArgs e)
        {
            cmb_port.IsEnabled = false;
            cmb_bilgisayarlar.IsEnabled = true;
        }
    }
}
