/*
 * Fills a table cell from a unit deploy record. Setting associatedDeployVO writes the multi-line
 * description and the dollar cost. It also loads a texture from Resources at a path built from the
 * record id plus deployPlayerString.
 */
using strange.extensions.signal.impl;
using System.Collections.Generic;

namespace RalveZa
{
    public class DeployCellView : TableCellView
    {
        public UILabel deployDescriptionLabel;
        public UILabel deployCostLabel;
        public UITexture deployTexture;
        public string deployPlayerString;
        public string deployTexturePath;

        private UnitDeployVO _associatedDeployVO;
        public UnitDeployVO associatedDeployVO
        {
            set
            {
                // Assigning the record already shown returns early, so the labels and texture are
                // not rebuilt.
                if (_associatedDeployVO == value)
                {
                    return;
                }

                _associatedDeployVO = value;

                deployDescriptionLabel.text = FormattedDeployDescription();
                deployCostLabel.text =  "$" + _associatedDeployVO.cost.ToString(); 

                // deployPlayerString must be set before the record is assigned, because it is
                // baked into the path at that moment.
                deployTexturePath = "UI/maps/deploy/" + _associatedDeployVO.id + deployPlayerString;

                UpdateTexture(deployTexturePath);
            }

            get{return _associatedDeployVO;}
        }

        string FormattedDeployDescription()
        {
            List<string> unitDescription = _associatedDeployVO.description;

            string descriptionString = string.Empty;
            // Every line gets a trailing newline, so the text ends with one. An empty list gives
            // an empty string.
            foreach(string line in unitDescription)
            {
                descriptionString += line + System.Environment.NewLine;
            }  

            return descriptionString;
        }

        private void UpdateTexture(string url)
        {
            var texture2d = UnityEngine.Resources.Load<UnityEngine.Texture2D>(url);

            // A missing resource leaves the previously shown texture in place.
            if (texture2d != null)
            {
                deployTexture.mainTexture  = texture2d;
                deployTexture.MakePixelPerfect();


            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if(deployTexture != null)
            {
                UnityEngine.Object.Destroy(deployTexture);
            }
        }
    }
}
