/*
 * Declares experience-related signals and the two parameter objects they carry. One object holds a
 * source GameObject; the other holds a completion callback, an item list and an experience amount.
 * Two further signals carry a string and a long.
 */
using System;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa {
    public class UpdateExperienceVisualParam
    {
        /// <summary>
        /// Leaves source null; only the other constructor sets it.
        /// </summary>
        public UpdateExperienceVisualParam()
        {
            
        }

        public UpdateExperienceVisualParam(GameObject source) =>
            this.source = source;

        public GameObject source;
    }
    
    public class UpdateExperienceDataParam
    {
        public UpdateExperienceDataParam()
        {
            
        }

        /// <summary>
        /// Every argument is optional, so a bare call gives a null callback, a null item list and
        /// an xpToGrant of 0, the same result as the parameterless constructor.
        /// </summary>
        public UpdateExperienceDataParam(Action<long> onCompleteHandler = null, List<ItemVO> items = null, long xpToGrant = 0)
        {
            this.onCompleteHandler = onCompleteHandler;
            this.items = items;
            this.xpToGrant = xpToGrant;
        }

        public Action<long> onCompleteHandler;
        public List<ItemVO> items;
        public long xpToGrant;
    }

    public class UpdateExperienceDataSignal : Signal<UpdateExperienceDataParam>
    {
        
    }

    public class UpdateExperienceVisualSignal : Signal<UpdateExperienceVisualParam>
    {
    }

    public class UpdateExperienceProgressSignal : Signal<string>
    {
    }

    public class UpdateLevelProgressSignal : Signal<long>
    {
    }
}
