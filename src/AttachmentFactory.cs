/*
 * Turns an attachment id into an AttachmentModel by reading its data from attachmentDataProvider
 * and giving the model the injected componentFactory. An unknown id is logged and yields null, so
 * callers must check the result.
 */
using strange.extensions.injector;
using strange.extensions.injector.api;

namespace RalveZa {    
    public class AttachmentFactory : IAttachmentFactory {
        [Inject(GameSceneInjection.MAIN_INJECTION_BINDER)]
        public ICrossContextInjectionBinder injectionBinder {get;set;}

        [Inject]
        public IAttachmentDataProvider attachmentDataProvider {get;set;}

        [Inject]  
        public IComponentFactory componentFactory {get;set;}

        public AttachmentModel CreateAttachment(string attachmentId) {
            if(attachmentDataProvider.ContainsKey(attachmentId)) {
                return new AttachmentModel(attachmentDataProvider[attachmentId], componentFactory);
            }
            
            Logger.Error("CreateAttachment : could not find attachment for id : " + attachmentId);
            return null;
        }
    }
}
