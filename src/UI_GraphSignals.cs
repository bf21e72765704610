/*
 * Declares parameterless navigation signals, one for each destination or action its class names.
 * Dispatching any of them passes no data, so listeners act only on which signal fired.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class GoFromLoadingSignal : Signal
    {
        
    }
    
    public class GoToGarageSignal : Signal
    {
        
    }
    public class GoToBattlesMenuSignal : Signal
    {
        
    }
    public class GoToHQMenuSignal : Signal
    {
        
    }
    public class GoToCampaignSignal : Signal
    {
        
    }

    public class GoToUISceneSignal : Signal
    {

    }

    public class GoToFTUESignal : Signal
    {

    }

    public class GoBackButtonSignal : Signal
    {
   	
    }

    public class GoToDailyQuestSignal : Signal
    {
    }
}
