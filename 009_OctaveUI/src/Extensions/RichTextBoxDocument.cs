/*
 * Defines an attached FlowDocument property, two-way by default, that copies each new value into
 * the Document of the RichTextBox it is attached to.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Octave.UI.Extensions
{
    public class RichTextBoxDocument : DependencyObject
    {
        public static FlowDocument GetDocumentRtf(DependencyObject obj)
        {
            return (FlowDocument)obj.GetValue(DocumentRtfProperty);
        }

        public static void SetDocumentRtf(DependencyObject obj, FlowDocument value)
        {
            obj.SetValue(DocumentRtfProperty, value);
        }

        public static readonly DependencyProperty DocumentRtfProperty =
        DependencyProperty.RegisterAttached("DocumentRtf", typeof(FlowDocument), typeof(RichTextBoxDocument), new FrameworkPropertyMetadata
        {
            BindsTwoWayByDefault = true,
            PropertyChangedCallback = (obj, e) =>
            {
                // The cast throws if the property is set on anything other than a RichTextBox.
                var richTextBox = (RichTextBox)obj;

                // A null value leaves the current document in place instead of clearing the box.
                if (e.NewValue != null)
                {
                    richTextBox.Document = e.NewValue as FlowDocument;
                }
            }
        });
    }
}
