/*
 * Finds the user profile view through the navigation controller's view lookup and shows or hides
 * its directory according to the injected flag.
 */
using strange.extensions.command.impl;

namespace RalveZa
{
    public class EnableUnitDirectoryButtonCommand : Command
    {
        [Inject]
        public bool paramEnable { get; set; }

        [Inject]
        public INavigationService navigationService{ get; set; }
		
        [Inject]
        public IUnitInventoryService unitInventory { get; set; }

        [Inject]
        public IUnitDataProvider unitData { get; set; }

        public EnableUnitDirectoryButtonCommand()
        {
        }
        
        public override void Execute()
        {
            // The view is fetched straight from the lookup by id, so the profile view has to exist
            // for GetComponent to be reached.
            UserProfileView userProfileView = UINavigationController.ViewByViewId(ViewId.USER_PROFILE).view.GetComponent<UserProfileView>();

            userProfileView.SetDirectoryActive(paramEnable);
        }
    }
}
