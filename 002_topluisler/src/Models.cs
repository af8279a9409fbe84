/*
 * Plain data holders with no behaviour. Masraf and Veri inherit GenelVeri's numeric ids, name
 * strings, status text and nullable date. IcraDaire and MasrafTur are standalone pairs of an Id
 * and a text value.
 */
using System;

namespace toplu_isler
{
    public class GenelVeri
    {

        public Int32 aicraId { get; set; }
        public Int32 kartNo { get; set; }

        public string kartinStatusu { get; set; }

        public string borcluAdSoyad { get; set; }

        public string borclu2AdSoyad { get; set; }

        public string alacakliAdSoyad { get; set; }

        /// <summary>
        /// Nullable, so a record can carry no date at all.
        /// </summary>
        public DateTime? takipTarih { get; set; }

    }


    public class IcraDaire
    {

        public Int32 Id { get; set; }
        public string DaireAdi { get; set; }


    }

    public class Masraf : GenelVeri
    {

        public string masrafKodu { get; set; }

        public DateTime? masrafTarihi { get; set; }

        /// <summary>
        /// Kept as text, as the miktar column reads.
        /// </summary>
        public string masrafMiktar { get; set; }

        public string masrafAciklama { get; set; }


        public string masrafTuru { get; set; }


        public string mas_kim { get; set; }


        public string mas_resmi { get; set; }

    }

    public class MasrafTur
    {

        public Int32 Id { get; set; }
        public string Tur { get; set; }

    }

    public class Veri : GenelVeri
    {


        /// <summary>
        /// Kept as a string, like kapanisTarihiEnc, and never parsed into a DateTime here.
        /// </summary>
        public string kapanisTarihi { get; set; }


        public string kapanisTarihiEnc { get; set; }

        public string icraDairesi { get; set; }


        public string icraDosyaNo { get; set; }
    }

}
