namespace RalveZa
{
    public interface IUnitModelFactory : IGamePieceModelFactory<UnitModel>
    {
        /// <summary>
        /// Turns a unit location into a full unit state, ready for CreateUnitModel.
        /// </summary>
        UnitStateVO CreateUnitState(UnitLocationVO unitLocation);
        UnitModel CreateUnitModel(UnitStateVO unitState);
        UnitModel CreateUnitModel(string unitId, string skin, int x, int y, PlayerStateModel owner);
        /// <summary>
        /// modelUid assigns a given id, as in the terrain factory.
        /// </summary>
        UnitModel CreateUnitModel(string unitId, string skin, int x, int y, PlayerStateModel owner, int modelUid);
    }
}
