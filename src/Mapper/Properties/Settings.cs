using System.Configuration;

namespace Mapper.Properties
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// Mono writes a setting that was never changed as an empty value, which loads as "" the
        /// next time: each one is set to its own value before saving, so it keeps its default.
        /// </summary>
        public override void Save()
        {
            foreach (SettingsProperty property in Properties)
            {
                this[property.Name] = this[property.Name];
            }
            base.Save();
        }
    }
}
