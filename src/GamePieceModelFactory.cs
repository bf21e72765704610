/*
 * Shared base for per-match piece factories. It keeps a uid-to-model map, binds to a
 * MatchStateModel through Init, and leaves the uid counter to subclasses, which back it with a
 * counter stored on the match state. Init clears the map, so calling it for a new match drops
 * every model of the previous one.
 */
using System.Collections.Generic;
using strange.extensions.injector;
using strange.extensions.injector.api;

namespace RalveZa {
    
    public abstract class GamePieceModelFactory<T> : IGamePieceModelFactory<T> where T : GamePieceModel {

        [Inject(GameSceneInjection.MATCH_INJECTION_BINDER)]
        public ICrossContextInjectionBinder injectionBinder {get;set;}

        protected readonly Dictionary<int, T> modelMap;
        protected MatchStateModel matchState;

        protected abstract int currentUid {get;set;}

        protected GamePieceModelFactory() {
            modelMap = new Dictionary<int, T>();
        }

        public void Init(MatchStateModel match) {
            matchState = match;
            CleanUp();
        }
        
        public void CleanUp() {            
            modelMap.Clear();
        }

        public T GetModel(int uid) {
            if(!modelMap.ContainsKey(uid)) {
                Logger.Error("Could not find model with UID " + uid);
                return null;
            }
            return modelMap[uid];
        }

        public T this[int uid] {
            get {return GetModel(uid);}
        }

        /// <summary>
        /// Steps the subclass counter back by one. With the counter at 11 it becomes 10, so the
        /// next ++currentUid allocation yields 11 again.
        /// </summary>
        public void DecrementUID() {
            currentUid--;
        }

        public void ClearEntry(int uid){
            if(!modelMap.ContainsKey(uid)){
                Logger.Error("Could not find model with UID " + uid);
            }
            else{
            modelMap.Remove(uid);
            }
        }
    }
}
