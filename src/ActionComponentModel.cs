/*
 * Component that takes a name from its value object, keeps it as both the NAME field and a public
 * field, and reports it for display.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public class ActionComponentModel : ComponentModel {

        public string name;



        public ActionComponentModel() { }
        public ActionComponentModel(ActionComponentVO vo) : base(vo){
            fields.AddField<string>(ComponentField.NAME, vo.name);
            name = vo.name;


        }

        public override Dictionary<string, string> VisualDescriptors() {
            var dict = base.VisualDescriptors();
            // The base returns a new empty dictionary, so this Add cannot hit an existing key.
            dict.Add(ComponentField.NAME.ToString(), name);

            return dict;
        }

    }
}
