namespace LicenseUtility
{
    /// <summary>
    /// Interface defining a translation method that allows to translate a string
    /// id into a translatable string.
    /// It is used by the <see cref="LicenseUtility"/> to translate the license
    /// activation wizard.
    /// </summary>
    public interface ITranslator
    {
        /// <summary>
        /// Method that allows to translate a string id into the string in the selected language
        /// </summary>
        /// <param name="stringId">the id of the string to translate</param>
        /// <param name="fallbackString">a default value in english
        /// (use this to display the string without translation)</param>
        /// <returns>the translated string</returns>
        string Translate(resourcesGui.TranslatableStringIds stringId, string fallbackString = "");
    }
}
