/*
 * One history entry recording a user, a reason and a Created stamp against a platform and version;
 * the int Id is its key, so one platform and version may have many entries.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Sellerix.Common;

namespace Sellerix.PlatformVersions.DAL.Models
{
    [Serializable]
    public class PlatformVersionHistoryManager
    {
        public int Id { get; set; }

        public byte PlatformId { get; set; }

        public string Version { get; set; }

        public Guid UserId { get; set; }

        public int Created { get; set; }

        public string Reason { get; set; }

        [ForeignKey("PlatformId")]
        public virtual Platform Platform { get; set; }

        public PlatformVersionHistoryManager()
        {
            // Set on construction, and the four-argument constructor chains here, so callers never
            // pass the time.
            Created = CustomDate.Now;
        }

        public PlatformVersionHistoryManager(byte platform, string version, Guid userId, string reason) : this()
        {
            UserId = userId;
            PlatformId = platform;
            Version = version;
            Reason = reason;
        }
    }
}
