/*
 * Declares what an about dialog accepts: application name, build number and date, logo and icon
 * file names, credits text, and lists of features and components. TriggerShowDialog returns a
 * nullable bool result.
 */
using Welvidex.Common.About;
using System.Collections.Generic;

namespace resourcesGui
{
    public interface IAboutWindow
    {
        void SetApplicationName(string applicationName);
        void SetBuildInfo(string buildNumber, string buildData);
        void SetLogoPicture(string filenameLogo);
        void SetIcon(string filenameIcon);
        void SetCreditsContent(string copyright);
        void SetListFeatures(List<pairFeatureInfo> features);
        void SetListComponents(List<Component> components);
        bool? TriggerShowDialog();
    }
}
