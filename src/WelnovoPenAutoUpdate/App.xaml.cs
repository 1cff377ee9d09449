/*
 * On startup, merges a Chinese string dictionary into the application resources when
 * CheckedSystem.IsChineseSystem is true; otherwise this handler adds nothing.
 */
using System;
using System.Windows;

namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 启动
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            if(Gardenor.Welnovo.CommonComponent.CheckedSystem.IsChineseSystem)
            {
                ResourceDictionary chineseResource = new ResourceDictionary()
                {
                    Source = new System.Uri("Resources/Languages/ChineseLanguageResource.xaml", UriKind.Relative)
                };
                // Merged dictionaries added later win for duplicate keys, so these strings
                // override same-keyed entries merged before them.
                Resources.MergedDictionaries.Add(chineseResource);
            }
        }
    }
}
