using System.Windows;

namespace toplu_isler
{
    public partial class App : Application
    {
    }
}
