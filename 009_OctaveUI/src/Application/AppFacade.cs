/*
 * Configures log4net from the log.xml file packed in the application's Resources folder.
 * LoadLogger must run before log output is expected to reach the configured appenders.
 */
using Microsoft.Identity.Client;
using System;
using System.Windows;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using Octave.UI.Services;
using Octave.UI.ViewModel.ContentViewModels.Builder;
using Octave.UI.ViewModel.MainViewModels.MainView;
using FluentValidation;

namespace Octave.UI.Application
{
    public class AppFacade
    {
        public static void LoadLogger()
        {
            var streamResourceInfo = System.Windows.Application.GetResourceStream(new Uri("Resources/log.xml", UriKind.RelativeOrAbsolute));
            // A null lookup result skips configuration and leaves log4net unconfigured.
            if (streamResourceInfo != null)
                {
                log4net.Config.XmlConfigurator.Configure(streamResourceInfo.Stream);
            } 
        }
    }
}
