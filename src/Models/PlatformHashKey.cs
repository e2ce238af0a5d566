/*
 * A hash code tied to a platform, keyed by PlatformId and HashCode together, so one platform can
 * hold many codes but each code only once.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Sellerix.PlatformVersions.DAL.Models
{
    [Serializable]
    public class PlatformHashKey
    {
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public byte PlatformId { get; set; }


        [Key]
        [Column(Order = 10)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string HashCode { get; set; }

        /// <summary>
        /// Resolved from PlatformId; because it is virtual, it loads on first access while the
        /// context is still alive.
        /// </summary>
        [ForeignKey("PlatformId")]
        public virtual Platform Platform { get; set; }

        public PlatformHashKey()
        {

        }

        public PlatformHashKey(byte platform, string hashCode) : this()
        {
            PlatformId = platform;
            HashCode = hashCode;
        }
    }
}
