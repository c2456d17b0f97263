/*
 * Makes the protected BringIndexIntoView public, so callers can scroll to items by index.
 */
using System.Windows.Controls;

namespace ZALRANEX.GUI.Utils
{
    public class ZALRANEXVirtualizingStackPanel : VirtualizingStackPanel
    {
        public void BringIntoView(int index)
        {
            BringIndexIntoView(index);
        }
    }
}
