/*
 * When Settings is constructed, registers a handler that reassigns every property value to itself
 * each time the settings are about to be saved.
 */
using System.Configuration;

namespace SiemensPLC_print.Properties
{
    internal sealed partial class Settings
    {
        public Settings()
        {
            // Mono 保存时把从未赋值的设置（如 PLC1500IP）写成空值：保存前把每个值重新赋一次
            this.SettingsSaving += (sender, e) =>
            {
                foreach (SettingsPropertyValue value in PropertyValues)
                {
                    this[value.Name] = value.PropertyValue;
                }
            };
        }
    }
}
