using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Sellerix.PlatformVersions.DAL.Models
{
    [Serializable]
    public class Platform
    {
        /// <summary>
        /// The id is supplied by the caller, not generated, and must fit in a byte.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public byte Id { get; set; }

        /// <summary>
        /// Platform names must be unique; a second platform with the same name fails on save. They
        /// are capped at 128 characters so the unique index can cover them.
        /// </summary>
        [StringLength(128)]
        [Index(IsUnique = true)]
        public string Name { get; set; }

        public Platform()
        {

        }

        public Platform(byte id, string name) : this()
        {
            Id = id;
            Name = name;
        }
    }
}
