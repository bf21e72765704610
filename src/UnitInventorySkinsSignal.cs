/*
 * Declares unit skin signals: two carry a UnitSkinCellView with its UnitSkinCellInfo, and two
 * carry a single string.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class UnitSkinButtonClickedSignal : Signal<UnitSkinCellView, UnitSkinCellInfo>
    {
        
    }
    
    public class UnitMoreInfoButtonClickedSignal : Signal<string>
    {
        
    }

    public class ShowSkinMoreInfoSignal : Signal<UnitSkinCellView, UnitSkinCellInfo>
    {
	}

    public class UnitInventorySkinEquippedSignal : Signal<string>
    {
        
    }
}
