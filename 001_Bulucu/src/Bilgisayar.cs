/*
 * Holds one responding host's name, chosen port and IPv4 address.
 */
#pragma warning disable

namespace Bulucu
{
    public class Bilgisayar
    {
        public string pcName { get; set; }
        public string port { get; set; }
        public string ipAdress { get; set; }
    }
}
