/*
 * Extends the base filter request with lists of category and portal type ids, each starting empty,
 * and folds them into its hash code.
 */
using System;
using System.Collections.Generic;

namespace GalroRix.Models
{
    public class MessageFilter : FilterDataRequest
    {
        public List<int> CategoryIds { get; set; } = new List<int>();
        public List<int> PortalTypeIds { get; set; } = new List<int>();
        public override int GetHashCode() => HashCode.Combine(base.GetHashCode(), CategoryIds, PortalTypeIds);
    }

}
