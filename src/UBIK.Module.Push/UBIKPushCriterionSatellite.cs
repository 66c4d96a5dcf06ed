/*
 * Criterion activity that limits a push to one satellite device, identified either by a
 * SatelliteDevice object or by its UID; PushCriterionBase adds the resulting SatelliteCriterion to
 * the enclosing push activity's criteria.
 */
using System;
using System.Activities;
using System.ComponentModel;//Designer Category
using System.ComponentModel.Composition;

using UBIK.Injection;
using UBIK.Kernel;
using UBIK.Content.ACM;


using UBIK.Module.Push.Designers;

namespace UBIK.Module.Push
{
    [UBIK.WorkflowBase.Attributes.Category("UBIK Push")]
    [Designer(typeof(UBIKPushCriterionDesigner))]
    [Export(typeof(IUbikPlugin))]
    [ExportMetadata("ID", "5BCC6F39-688F-4715-9983-096B37D7FF1C")]
    [ExportMetadata("Type", typeof(PushCriterionSatellite))]
    [ExportMetadata("Name", "PushCriterionSatellite")]
    [ExportMetadata("Description", "WF Activity: Push Criterion Satellite")]
    [ExportMetadata("Version", 2)]
    [ExportMetadata("Company", "Fentalin GmbH")]
    public class PushCriterionSatellite : PushCriterionBase, IUbikPlugin
    {
        #region Activity parameters...
        /// <summary>
        /// Device and DeviceUID sit in separate overload groups, so only one of them is expected to
        /// be configured.
        /// </summary>
        [RequiredArgument]
        [OverloadGroup("ByObject")]
        [Category("Device")]
        [DescriptionAttribute("The Device object that will receive the Push")]
        public InArgument<SatelliteDevice> Device { get; set; }

        [RequiredArgument]
        [OverloadGroup("ByUID")]
        [Category("Device")]
        [Description("The name of the Device that will receive the Push")]
        public InArgument<Guid?> DeviceUID { get; set; }

        #endregion

        protected override UBIK.Service.DTO.V223.PushCriterion GetCriterion(NativeActivityContext context)
        {
            var device = this.Device.Get<SatelliteDevice>(context);
            // A null UID is treated like Guid.Empty, which counts as no device given.
            var deviceUID = this.DeviceUID.Get(context) ?? Guid.Empty;
            // The object wins when both yield a value; if neither does, null is returned and
            // PushCriterionBase adds nothing.
            if (device != null)
            {
                return new UBIK.Service.DTO.V223.SatelliteCriterion(device.UID);
            }
            else if (deviceUID != Guid.Empty)
            {
                return new UBIK.Service.DTO.V223.SatelliteCriterion(deviceUID);
            }
            return null;
        }
    }
}
