/*
 * Kinds of system notification, implicitly numbered from Error (0) to Question (3).
 */
namespace Octave.UI.SystemNotifications
{
    public enum SystemNotificationType
    {
        Error,
        Information,
        Warning,
        Question
    }
}
