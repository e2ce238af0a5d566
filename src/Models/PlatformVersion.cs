/*
 * A platform and version pair with an allowed flag and an int Created stamp, keyed by PlatformId
 * then Version, so each platform lists a version only once.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Sellerix.Common;

namespace Sellerix.PlatformVersions.DAL.Models
{
    [Serializable]
    public class PlatformVersion
    {
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public byte PlatformId { get; set; }


        [Key]
        [Column(Order = 10)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Version { get; set; }

        public bool IsAllowed { get; set; }

        public int Created { get; set; }

        [ForeignKey("PlatformId")]
        public virtual Platform Platform { get; set; }

        public PlatformVersion()
        {
            // Every new instance takes CustomDate.Now, including one built by the three-argument
            // constructor; rows read from the database overwrite it with the stored value.
            Created = CustomDate.Now;
        }

        public PlatformVersion(byte platform, string version, bool isAllowed) : this()
        {
            PlatformId = platform;
            Version = version;
            IsAllowed = isAllowed;
        }
    }
}
