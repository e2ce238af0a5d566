/*
 * A key and value setting row whose byte Key is the primary key; Update replaces only Value and
 * leaves Key as it is.
 */
using System.ComponentModel.DataAnnotations;

namespace Sellerix.PlatformVersions.DAL.Models
{
    public class CustomSetting
    {
        [Key]
        public byte Key { get; set; }

        public string Value { get; set; }

        public CustomSetting()
        {
        }

        public CustomSetting(byte key, string value)
        {
            Key = key;
            Value = value;
        }

        public void Update(string value)
        {
            Value = value;
        }
    }
}
