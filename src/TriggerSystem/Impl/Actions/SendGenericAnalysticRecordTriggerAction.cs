/*
 * Sends one generic analytics record. Both the record type and the destination filter come from
 * the trigger parameters.
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("SendGenericAnalysticRecordTriggerAction", "Send GenericAnalysticRecord", "General", 
	"Send a GenericAnalysticRecord of selected type", "Send GenericAnalysticRecord of type ({0}).")]
    public class SendGenericAnalysticRecordTriggerAction : TriggerAction
    {
        [TriggerParam(0, "Type")]
        private EGenericAnalyticsRecordType type
        {
            get { return GetParamValue<EGenericAnalyticsRecordType>(0); }
        }

        [TriggerParam(1, "SendTo")]
        private EAnalyticsRecordFilter sendTo
        {
            get { return GetParamValue<EAnalyticsRecordFilter>(1); }
        }

        [Inject]
        public IAnalyticsService analyticsService { get; set; }

        public override IEnumerator Execute()
        {
            // The record is built and sent in a single static call to CreateAndSend, and the
            // action ends without waiting for delivery.
            GenericAnalyticsRecord.CreateAndSend(this.type, this.sendTo);
            yield break;
        }
    }
}
