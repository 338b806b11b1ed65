/*
 * Contract for asynchronous authentication that receives a WPF DependencyObject as its parent.
 */
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Identity.Client;

namespace Octave.UI.Services
{
    public interface ILoginManager
    {
        Task<LoginResult> AuthenticateAsync(DependencyObject parent);
    }
}
