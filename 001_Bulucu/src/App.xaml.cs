using System.Windows;

namespace Bulucu
{
    public partial class App : Application
    {
    }
}
