/*
 * Fires the trigger's actions whenever a ScrollViewer scrolls, if that ScrollViewer is the
 * associated element itself or one of its visual ancestors. Subscription waits for the element's
 * Loaded event, when the element sits in the visual tree. It then walks upward from the element to
 * the root and hooks ScrollChanged on each ScrollViewer it finds. Each scroll passes the event to
 * the actions.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Collections.Generic;

namespace Octave.UI.Triggers
{
    public class ScrollTrigger : TriggerBase<FrameworkElement>
    {
        #region Methods

        protected override void OnAttached()
        {
            AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        /// <summary>
        /// Loaded can fire more than once, so any existing handler is removed before it is added again.
        /// </summary>
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (ScrollViewer scrollViewer in GetScrollViewers())
            {
                scrollViewer.ScrollChanged -= scrollViewer_ScrollChanged;
                scrollViewer.ScrollChanged += scrollViewer_ScrollChanged;
            }
        }

        private void scrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Actions receive the event's original source rather than the sender.
            InvokeActions(e.OriginalSource);
        }

        private IEnumerable<ScrollViewer> GetScrollViewers()
        {
            for (DependencyObject element = AssociatedObject; element != null; element = VisualTreeHelper.GetParent(element))
            {
                if (element is ScrollViewer)
                {
                    yield return element as ScrollViewer;
                }
            }
        }

        #endregion // Methods
    }
}
