/*
 * Holds one chart point: an integer x position and a double y value, both settable after
 * construction.
 */
namespace Octave.UI.ViewModel.CustomControlsViewModel.GraphWindow
{
    /// <summary>
    /// Represents the one point in the Graph.
    /// </summary>
    public class GraphDataUnit
    {
        #region Properties
        /// <summary>
        /// The graph updates number points upward from 1, so this acts as a running sample index.
        /// </summary>
        public int XValue { get; set; }
        public double YValue { get; set; }
        #endregion

        #region Construction/Destruction

        public GraphDataUnit(int pXValue, double pYValue)
        {
            XValue = pXValue;
            YValue = pYValue;
        }
        #endregion
    }
}
