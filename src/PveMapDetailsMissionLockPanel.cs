/*
 * Shows the lock overlay on a mission's details when the map cannot be played, and sets its text
 * to the reasons it is given.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class PveMapDetailsMissionLockPanel : View
    {
        public GameObject lockPanelGO;
        public LocalizedLabel lockInformationLabel;

        [Inject]
        public IUserModel userModel { get; set; }

        public void SetLockInformation(bool canPlayMap, string lockDescription)
        {
            lockPanelGO.SetActive(!canPlayMap);
            lockInformationLabel.SetLabel(lockDescription);
        }
        
    }
}
