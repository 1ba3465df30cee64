/*
 * Declares an auto/manual state and a data source for license servers, the current serial number
 * (read and set), prompts by id, and users.
 */
using System.Collections.Generic;

namespace resourcesGui
{
    public enum stateOptionAutoManual { state_auto = 0, state_manual = 1 };
    public interface IGatherData
    {
        List<LicenseServerDetail> GetListLicenses();
        stateOptionAutoManual GetStatusAutomatically();
        string GetCurrentSerialNumber();
        void SetCurrentSerialNumber(string newAssignSN);
        string getPrompt(int idString);
        List<string> GetUsers();
    }
}
