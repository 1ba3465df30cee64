/*
 * Declares the license tooling a caller relies on: prompt text by id, details for a list of
 * features, the EULA file name, current license summaries passed back through a ref list, and
 * launching server assignments.
 */
using System.Collections.Generic;

namespace Welvidex.Common.About
{
    public interface ITools
    {
        string getPrompt(int idString);
        List<LicenseDetail> GetLicenseFeaturesInfo(List<pairFeatureInfo> _listFeatures);
        string GetEulaFilename();
        void GetInfoCurrentLicenses(string szFeatureQueryStatus, int iFeatureVersion, ref List<LicenseSummary> _listLicenses);
        void LaunchServerAssignemnts();
    }
}
