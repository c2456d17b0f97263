using System.Collections.Generic;
using ZALVETIX.Schema.EKB;

namespace ZALVETIX.Author.DataModel
{
    /// <summary>
    /// What a save with unit log carries to the history dialog and back to the editor that started
    /// it: the editor's code, its kind, the units (OIs), the ids of the units to log and, for a
    /// pallet, the pallet itself.
    /// </summary>
    public class DataForAdvancedUnitLog
    {
        public enum SourceTypeEnum
        {
            isEKB, isOI
        }

        public DataForAdvancedUnitLog(string referenceId, SourceTypeEnum sourceType, List<ZALVETIX.Schema.OI.OI> ois, EKB_piatto ekb = null)
        {
            ReferenceId = referenceId;
            SourceType = sourceType;
            OIs = ois ?? new List<ZALVETIX.Schema.OI.OI>();
            OIsIds = new List<string>();
            EKB = ekb;
        }

        public DataForAdvancedUnitLog(string referenceId, SourceTypeEnum sourceType, IEnumerable<string> oisIds, EKB_piatto ekb)
            : this(referenceId, sourceType, (List<ZALVETIX.Schema.OI.OI>)null, ekb)
        {
            OIsIds.AddRange(oisIds);
        }

        public string ReferenceId { get; private set; }

        public SourceTypeEnum SourceType { get; private set; }

        public List<ZALVETIX.Schema.OI.OI> OIs { get; private set; }

        public List<string> OIsIds { get; private set; }

        public EKB_piatto EKB { get; private set; }
    }
}
