// Stand-in for Xceed.Wpf.Toolkit.Chart.Chart, the chart renderer of the Xceed toolkit (not served):
// a plain control.
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit.Chart
{
    public class Chart : Control
    {
    }
}
