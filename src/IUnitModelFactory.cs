/*
 * Declares unit model creation from a UnitStateVO or from id, skin, coordinates and owner,
 * optionally with a model uid.
 */
namespace RalveZa
{
    public interface IUnitModelFactory : IGamePieceModelFactory<UnitModel>
    {
        UnitModel CreateUnitModel(UnitStateVO unitState);
        UnitModel CreateUnitModel(string unitId, string skin, int x, int y, PlayerStateModel owner);
        UnitModel CreateUnitModel(string unitId, string skin, int x, int y, PlayerStateModel owner, int modelUid);
    }
}
