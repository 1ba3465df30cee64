/*
 * Translator that looks up prompts through a license manager, kept as one process-wide instance.
 */
using resourcesGui;
using Welvidex.Protection.Managed;

namespace LicenseUtility
{
    public class TranslationHelp : ITranslator
    {
        static TranslationHelp instance;
        Welvidex.Protection.Managed.CryptlexLicenseUtilityManagerCs manager;

        private TranslationHelp(Welvidex.Protection.Managed.CryptlexLicenseUtilityManagerCs manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// Only the manager passed on the first call is kept; later calls return the same instance
        /// and ignore their argument.
        /// </summary>
        public static TranslationHelp GetInstance(Welvidex.Protection.Managed.CryptlexLicenseUtilityManagerCs manager)
        {
            if (instance == null)
            {
                instance = new TranslationHelp(manager);
            }
            return instance;
        }

        public string Translate(TranslatableStringIds stringId, string fallbackString = "")
        {
            // The string ID is passed as its integer value together with the fallback text.
            return manager.GetPrompt((int)stringId, fallbackString);
        }
    }
}
