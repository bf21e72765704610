/*
 * Keeps a registry from marker attribute types to the lists of types filed under them, and builds
 * name lookups from it. GenerateCache fills one dictionary with 18 keys, and the first call to
 * GetTypesByAttribute stores it in the static cache field. Every later call, for any T, reads that
 * same field. GetAttributeDictionary and both GetCategorizedAttributeDictionary overloads take one
 * registered list and read the attribute off each type through GetAttribute. They key the types by
 * the attribute's id, and the categorized forms group by category first. No setup call is needed
 * before using any of these helpers.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using RalveZa.Spark.Data;
using RalveZa.TriggerSystem.Bridge;
using RalveZa.TriggerSystem.Impl.Actions;
using RalveZa.TriggerSystem.Impl.Events;
using RalveZa.TriggerSystem.Impl.Operators;
using RalveZa.TriggerSystem.Impl.ValueProviders;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa {
  /// <summary>
  /// Maps each marker attribute type to the types that carry it. The registry is a hand-written
  /// table, not an assembly scan, so a type is found only if it is listed in GenerateCache.
  /// </summary>
  public class AttributeUtil {
    /// <summary>
    /// Static and shared by every call and every T, this field stays null until the first lookup
    /// and then holds the single table from GenerateCache. Keys are compared by exact Type. Asking
    /// for an attribute type that derives from a registered key, or for that key's base type, does
    /// not find the key's list.
    /// </summary>
    static Dictionary<Type, List<Type>> cache;

    /// <summary>
    /// AttributeUtil has no instance fields and every working member is static, so an instance
    /// carries no state and is never needed to call them.
    /// </summary>
    public AttributeUtil () { }

    /// <summary>
    /// This is the public way into the registry. T has no constraint, so any type argument
    /// compiles, but only the 18 keys that GenerateCache writes will resolve. For example,
    /// GetTypesByAttribute&lt;SparkStrategyAttribute&gt;() returns BalancedStrategy,
    /// DefensiveStrategy and SparkAllInStrategy, in that order. It is also the only way to reach
    /// the ICategorizedNamedAttribute and INamedAttribute keys, because the dictionary helpers
    /// below require T to derive from Attribute.
    /// </summary>
    public static List<Type> GetTypesByAttribute<T> () {
      // Hands back the cached list itself rather than a copy, so the shared-list caution on the
      // lookup below applies to callers of this method as well.
      return InternalGetCachedTypesByAttribute<T>();
    }

    /// <summary>
    /// This is a generic method on a non-generic class. Each closed form, such as
    /// &lt;FormulaNodeAttribute&gt;, still reads the one cache field, so whichever T is asked for
    /// first builds the table for all of them.
    /// </summary>
    private static List<Type> InternalGetCachedTypesByAttribute<T>() {
      // The table is built on the first lookup and then kept for the life of the process. Edits to
      // GenerateCache only show up after a restart.
      if (cache == null) {
        // GenerateCache fills the dictionary completely before this assignment stores it. If
        // GenerateCache throws, cache stays null and the exception reaches the caller, and the
        // next lookup runs GenerateCache again from the start.
        cache = GenerateCache();
      }
      // An attribute type with no entry in GenerateCache makes the indexer throw
      // KeyNotFoundException; it does not return an empty list. The list returned is the one held
      // in the cache, so anything a caller adds to or removes from it changes what every later
      // caller gets.
      return cache[typeof(T)];
    }

    /// <summary>
    /// Every key needs its own `new List&lt;Type&gt;()` before its Add calls, or the first Add
    /// throws KeyNotFoundException. Entries are kept in the order they are added. The dictionary
    /// helpers below let a later entry overwrite an earlier one with the same id, so the order
    /// decides which type wins.
    /// </summary>
    private static Dictionary<Type, List<Type>> GenerateCache() {
      // Uses default Type equality, so each key is one exact attribute Type, and lookups ignore
      // the order in which the keys are written.
      Dictionary<Type, List<Type>> result = new Dictionary<Type, List<Type>>();
      // Assigning a list through the indexer replaces whatever list the key already had. A second
      // `= new List<Type>()` for the same attribute type further down would drop every Add made
      // before it, so each key is created exactly once.
      result[typeof(ScoredMapAlgorithmAttribute)] = new List<Type>();
      // A ScoredMapAlgorithmAttribute lookup returns these six map algorithm types in this order.
      // The same six open the INamedAttribute list in the same order, so a type added here needs a
      // matching entry there.
      result[typeof(ScoredMapAlgorithmAttribute)].Add(typeof(RalveZa.Spark.Data.EnemyInfluenceMapAlgorithm));
      result[typeof(ScoredMapAlgorithmAttribute)].Add(typeof(RalveZa.Spark.Data.EnemyOnlyMapAlgorithm));
      result[typeof(ScoredMapAlgorithmAttribute)].Add(typeof(RalveZa.Spark.Data.PlayerInfluenceMapAlgorithm));
      result[typeof(ScoredMapAlgorithmAttribute)].Add(typeof(RalveZa.Spark.Data.PlayerOnlyMapAlgorithm));
      result[typeof(ScoredMapAlgorithmAttribute)].Add(typeof(RalveZa.Spark.Data.TensionMapAlgorithm));
      result[typeof(ScoredMapAlgorithmAttribute)].Add(typeof(RalveZa.Spark.Data.VulnerabilityMapAlgorithm));
      result[typeof(ScoredMapDataCollectorAttribute)] = new List<Type>();
      // These are the six data collectors. They repeat as entries seven to twelve of the
      // INamedAttribute list.
      result[typeof(ScoredMapDataCollectorAttribute)].Add(typeof(RalveZa.Spark.Data.AttackDataCollector));
      result[typeof(ScoredMapDataCollectorAttribute)].Add(typeof(RalveZa.Spark.Data.BuildingDataCollector));
      result[typeof(ScoredMapDataCollectorAttribute)].Add(typeof(RalveZa.Spark.Data.ChokePointDataCollector));
      result[typeof(ScoredMapDataCollectorAttribute)].Add(typeof(RalveZa.Spark.Data.CriticalPathsDataCollector));
      result[typeof(ScoredMapDataCollectorAttribute)].Add(typeof(RalveZa.Spark.Data.LootDataCollector));
      result[typeof(ScoredMapDataCollectorAttribute)].Add(typeof(RalveZa.Spark.Data.MovementDataCollector));
      result[typeof(SparkActionNodeAttribute)] = new List<Type>();
      // These are the six action nodes. They form entries thirteen to eighteen of the
      // INamedAttribute list, just before the 63 spark nodes.
      result[typeof(SparkActionNodeAttribute)].Add(typeof(RalveZa.Spark.Data.AttackSparkActionNode));
      result[typeof(SparkActionNodeAttribute)].Add(typeof(RalveZa.Spark.Data.CaptureSparkActionNode));
      result[typeof(SparkActionNodeAttribute)].Add(typeof(RalveZa.Spark.Data.CreateCeoSparkActionNode));
      result[typeof(SparkActionNodeAttribute)].Add(typeof(RalveZa.Spark.Data.CreateSparkActionNode));
      result[typeof(SparkActionNodeAttribute)].Add(typeof(RalveZa.Spark.Data.EndTurnSparkActionNode));
      result[typeof(SparkActionNodeAttribute)].Add(typeof(RalveZa.Spark.Data.MoveSparkActionNode));
      // This list is the Formula, Intel, Logic, Property and Strategy lists joined in that order:
      // 16 + 37 + 3 + 5 + 2 = 63 entries. A node added to one of those lists must also be added
      // here, and to the ICategorizedNamedAttribute and INamedAttribute lists, or lookups by those
      // keys will miss it.
      result[typeof(SparkNodeAttribute)] = new List<Type>();
      // Entries from here through SumSparkNode are the 16 Formula nodes, at positions 0 to 15 of
      // this list.
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.AdditionSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.AverageSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.BinaryStepFunctionSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.ClampSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.DecClampedParabolaSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.Division));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.GateMaxThreshSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.GateMinThreshSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.IncClampedSimpleParabolaSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.JustFloatSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.MirrorOffsetSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.MultiplySparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.PowCurveSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.ReverseBinaryStepFunctionSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.SubtractionSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.SumSparkNode));
      // The 37 Intel nodes start here and run through WeakestPlayerUnitSparkNode, filling
      // positions 16 to 52 (16 + 37 - 1 = 52).
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.ClosestEnemyUnitModelSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.ClosestEnemyUnitSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.ClosestFriendlyUnitModelSparkNode));
      // ClosestUnitSparkNode is written without a namespace, unlike its neighbours, so it resolves
      // through the enclosing RalveZa namespace or one of the using directives. It is written the
      // same short way in the Intel, ICategorizedNamedAttribute and INamedAttribute lists.
      result[typeof(SparkNodeAttribute)].Add(typeof(ClosestUnitSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.CurrentCaptureHpSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.CurrentPlayerSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.CurrentPlayerUnitsSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.EnemyBaseSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.EnemySumAttackLowSparkNode));
      // EnemyUnitsSparkNode and the three Get...TileScoreSparkNode entries just below come from
      // RalveZa.Spark.Impl rather than RalveZa.Spark.Data. The registry ignores namespaces, but a
      // search for these nodes by namespace has to cover both.
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Impl.EnemyUnitsSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.GetBaseDamageToTargetSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Impl.GetScoutingTileScoreSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Impl.GetTensionTileScoreSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Impl.GetVulnerabilityTileScoreSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.MaxCaptureHpSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.MaxHPSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.MaxMapDistanceSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.NumUnitsOfClassSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.NumUnitsSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.OpponentSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.PlayerFundsSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.PlayerTurnSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.PredictDamageToUnitSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.StartingFundsSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.TileThreatScoreSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.TileThreatScoreStatelessSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitCanCounterSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitCaptureRateSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitCurrTileSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitHealthSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitMoveRangeSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitScoreSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitThreatRangeSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitTypeToUnitModelSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitValueSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.WeakestEnemyTypeSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.WeakestPlayerUnitSparkNode));
      // The 3 Logic nodes sit at positions 53 to 55.
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.DamageToUnitSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.DistanceSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.IsTileInAttackRangeSparkNode));
      // The 5 Property nodes sit at positions 56 to 60.
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.BuildingModelToTileSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitClassSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitCountSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitModelToUnitTypeSparkNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitTileSparkNode));
      // The 2 Strategy nodes close the list at positions 61 and 62, which gives the list its
      // length of 63.
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.OpeningUnitUtilityNode));
      result[typeof(SparkNodeAttribute)].Add(typeof(RalveZa.Spark.Data.ScoredMapSparkNode));
      // The same sixteen nodes appear in the SparkNode, ICategorizedNamedAttribute and
      // INamedAttribute lists; keep all four in step.
      result[typeof(FormulaNodeAttribute)] = new List<Type>();
      // A FormulaNodeAttribute lookup returns these 16 types in this order. To use the dictionary
      // helpers with this key, each of these types must carry FormulaNodeAttribute itself; being
      // listed under SparkNodeAttribute is not enough.
      result[typeof(FormulaNodeAttribute)].Add(typeof(RalveZa.Spark.Data.AdditionSparkNode));
      result[typeof(FormulaNodeAttribute)].Add(typeof(RalveZa.Spark.Data.AverageSparkNode));
      result[typeof(FormulaNodeAttribute)].Add(typeof(RalveZa.Spark.Data.BinaryStepFunctionSparkNode));
      result[typeof(FormulaNodeAttribute)].Add(typeof(RalveZa.Spark.Data.ClampSparkNode));
      result[typeof(FormulaNodeAttribute)].Add(typeof(RalveZa.Spark.Data.DecClampedParabolaSparkNode));
      result[typeof(FormulaNodeAttribute)].Add(typeof(RalveZa.Spark.Data.Division));
      result[typeof(FormulaNodeAttribute)].Add(typeof(RalveZa.Spark.Data.GateMaxThreshSparkNode));
      result[typeof(FormulaNodeAttribute)].Add(typeof(RalveZa.Spark.Data.GateMinThreshSparkNode));
      result[typeof(FormulaNodeAttribute)].Add(typeof(RalveZa.Spark.Data.IncClampedSimpleParabolaSparkNode));
      result[typeof(FormulaNodeAttribute)].Add(typeof(RalveZa.Spark.Data.JustFloatSparkNode));
      result[typeof(FormulaNodeAttribute)].Add(typeof(RalveZa.Spark.Data.MirrorOffsetSparkNode));
      result[typeof(FormulaNodeAttribute)].Add(typeof(RalveZa.Spark.Data.MultiplySparkNode));
      result[typeof(FormulaNodeAttribute)].Add(typeof(RalveZa.Spark.Data.PowCurveSparkNode));
      result[typeof(FormulaNodeAttribute)].Add(typeof(RalveZa.Spark.Data.ReverseBinaryStepFunctionSparkNode));
      result[typeof(FormulaNodeAttribute)].Add(typeof(RalveZa.Spark.Data.SubtractionSparkNode));
      result[typeof(FormulaNodeAttribute)].Add(typeof(RalveZa.Spark.Data.SumSparkNode));
      // These are the 37 Intel nodes, in the order they hold at positions 16 to 52 of the
      // SparkNode list. A node inserted at position k here keeps the joined order only if it also
      // goes in at position 16 + k of the SparkNode and ICategorizedNamedAttribute lists, and at
      // 34 + k of the INamedAttribute list.
      result[typeof(IntelNodeAttribute)] = new List<Type>();
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.ClosestEnemyUnitModelSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.ClosestEnemyUnitSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.ClosestFriendlyUnitModelSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(ClosestUnitSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.CurrentCaptureHpSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.CurrentPlayerSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.CurrentPlayerUnitsSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.EnemyBaseSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.EnemySumAttackLowSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Impl.EnemyUnitsSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.GetBaseDamageToTargetSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Impl.GetScoutingTileScoreSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Impl.GetTensionTileScoreSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Impl.GetVulnerabilityTileScoreSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.MaxCaptureHpSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.MaxHPSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.MaxMapDistanceSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.NumUnitsOfClassSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.NumUnitsSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.OpponentSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.PlayerFundsSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.PlayerTurnSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.PredictDamageToUnitSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.StartingFundsSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.TileThreatScoreSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.TileThreatScoreStatelessSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitCanCounterSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitCaptureRateSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitCurrTileSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitHealthSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitMoveRangeSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitScoreSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitThreatRangeSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitTypeToUnitModelSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitValueSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.WeakestEnemyTypeSparkNode));
      result[typeof(IntelNodeAttribute)].Add(typeof(RalveZa.Spark.Data.WeakestPlayerUnitSparkNode));
      // The 3 Logic nodes, matching positions 53 to 55 of the SparkNode list.
      result[typeof(LogicNodeAttribute)] = new List<Type>();
      result[typeof(LogicNodeAttribute)].Add(typeof(RalveZa.Spark.Data.DamageToUnitSparkNode));
      result[typeof(LogicNodeAttribute)].Add(typeof(RalveZa.Spark.Data.DistanceSparkNode));
      result[typeof(LogicNodeAttribute)].Add(typeof(RalveZa.Spark.Data.IsTileInAttackRangeSparkNode));
      // The 5 Property nodes, matching positions 56 to 60 of the SparkNode list.
      result[typeof(PropertyNodeAttribute)] = new List<Type>();
      result[typeof(PropertyNodeAttribute)].Add(typeof(RalveZa.Spark.Data.BuildingModelToTileSparkNode));
      result[typeof(PropertyNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitClassSparkNode));
      result[typeof(PropertyNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitCountSparkNode));
      result[typeof(PropertyNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitModelToUnitTypeSparkNode));
      result[typeof(PropertyNodeAttribute)].Add(typeof(RalveZa.Spark.Data.UnitTileSparkNode));
      // StrategyNodeAttribute and SparkStrategyAttribute are separate keys. This one lists the 2
      // strategy nodes and the next lists the 3 strategy types, and a lookup by one never returns
      // the other's entries.
      result[typeof(StrategyNodeAttribute)] = new List<Type>();
      result[typeof(StrategyNodeAttribute)].Add(typeof(RalveZa.Spark.Data.OpeningUnitUtilityNode));
      result[typeof(StrategyNodeAttribute)].Add(typeof(RalveZa.Spark.Data.ScoredMapSparkNode));
      result[typeof(SparkStrategyAttribute)] = new List<Type>();
      // These three strategies appear again, in the same order, right after the spark nodes in the
      // INamedAttribute list.
      result[typeof(SparkStrategyAttribute)].Add(typeof(RalveZa.Spark.Data.BalancedStrategy));
      result[typeof(SparkStrategyAttribute)].Add(typeof(RalveZa.Spark.Data.DefensiveStrategy));
      result[typeof(SparkStrategyAttribute)].Add(typeof(RalveZa.Spark.Data.SparkAllInStrategy));
      result[typeof(ComponentEffectAttribute)] = new List<Type>();
      // The nine component effect models are written by short name and resolve through the using
      // directives or the enclosing namespace. They are the last nine entries of the
      // INamedAttribute list, so an effect added here must also be appended there.
      result[typeof(ComponentEffectAttribute)].Add(typeof(ArmorComponentEffectModel));
      result[typeof(ComponentEffectAttribute)].Add(typeof(AttackDamageComponentEffectModel));
      result[typeof(ComponentEffectAttribute)].Add(typeof(BlockComponentEffectModel));
      result[typeof(ComponentEffectAttribute)].Add(typeof(ChargeComponentEffectModel));
      result[typeof(ComponentEffectAttribute)].Add(typeof(DamageOverTimeComponentEffectModel));
      result[typeof(ComponentEffectAttribute)].Add(typeof(DisplacementComponentEffectModel));
      result[typeof(ComponentEffectAttribute)].Add(typeof(FrenzyComponentEffectModel));
      result[typeof(ComponentEffectAttribute)].Add(typeof(SlowComponentEffectModel));
      result[typeof(ComponentEffectAttribute)].Add(typeof(StunComponentEffectModel));
      // Holds exactly the 63 SparkNode entries in the same order.
      // GetCategorizedAttributeDictionary reads category and id from whichever attribute type it
      // is called with, so each type here must carry that attribute.
      result[typeof(ICategorizedNamedAttribute)] = new List<Type>();
      // ICategorizedNamedAttribute is an interface, so this key can be read only through
      // GetTypesByAttribute. GetCategorizedAttributeDictionary requires T to derive from Attribute
      // and cannot take the interface itself as T.
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.AdditionSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.AverageSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.BinaryStepFunctionSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.ClampSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.DecClampedParabolaSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.Division));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.GateMaxThreshSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.GateMinThreshSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.IncClampedSimpleParabolaSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.JustFloatSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.MirrorOffsetSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.MultiplySparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.PowCurveSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.ReverseBinaryStepFunctionSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.SubtractionSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.SumSparkNode));
      // The Intel block repeats here at positions 16 to 52, so the positions in this list match
      // the SparkNode list entry for entry.
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.ClosestEnemyUnitModelSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.ClosestEnemyUnitSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.ClosestFriendlyUnitModelSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(ClosestUnitSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.CurrentCaptureHpSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.CurrentPlayerSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.CurrentPlayerUnitsSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.EnemyBaseSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.EnemySumAttackLowSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Impl.EnemyUnitsSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.GetBaseDamageToTargetSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Impl.GetScoutingTileScoreSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Impl.GetTensionTileScoreSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Impl.GetVulnerabilityTileScoreSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.MaxCaptureHpSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.MaxHPSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.MaxMapDistanceSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.NumUnitsOfClassSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.NumUnitsSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.OpponentSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.PlayerFundsSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.PlayerTurnSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.PredictDamageToUnitSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.StartingFundsSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.TileThreatScoreSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.TileThreatScoreStatelessSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitCanCounterSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitCaptureRateSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitCurrTileSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitHealthSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitMoveRangeSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitScoreSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitThreatRangeSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitTypeToUnitModelSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitValueSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.WeakestEnemyTypeSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.WeakestPlayerUnitSparkNode));
      // The Logic, Property and Strategy nodes finish this list at positions 53 to 62.
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.DamageToUnitSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.DistanceSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.IsTileInAttackRangeSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.BuildingModelToTileSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitClassSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitCountSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitModelToUnitTypeSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitTileSparkNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.OpeningUnitUtilityNode));
      result[typeof(ICategorizedNamedAttribute)].Add(typeof(RalveZa.Spark.Data.ScoredMapSparkNode));
      // The union of every named list above: map algorithms, data collectors, action nodes, the 63
      // spark nodes, strategies and component effects, in that order. Adding a type to any of
      // those keys without adding it here leaves it out of id lookups made through this key.
      result[typeof(INamedAttribute)] = new List<Type>();
      // INamedAttribute is also an interface, so this key is reached only through
      // GetTypesByAttribute and not through GetAttributeDictionary, whose T must derive from
      // Attribute. The list holds 93 entries in total: 6 + 6 + 6 + 63 + 3 + 9.
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.EnemyInfluenceMapAlgorithm));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.EnemyOnlyMapAlgorithm));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.PlayerInfluenceMapAlgorithm));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.PlayerOnlyMapAlgorithm));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.TensionMapAlgorithm));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.VulnerabilityMapAlgorithm));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.AttackDataCollector));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.BuildingDataCollector));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.ChokePointDataCollector));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.CriticalPathsDataCollector));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.LootDataCollector));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.MovementDataCollector));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.AttackSparkActionNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.CaptureSparkActionNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.CreateCeoSparkActionNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.CreateSparkActionNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.EndTurnSparkActionNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.MoveSparkActionNode));
      // The 63 spark nodes fill positions 18 to 80 here (18 + 63 - 1 = 80), in the same order as
      // the SparkNode list.
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.AdditionSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.AverageSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.BinaryStepFunctionSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.ClampSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.DecClampedParabolaSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.Division));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.GateMaxThreshSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.GateMinThreshSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.IncClampedSimpleParabolaSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.JustFloatSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.MirrorOffsetSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.MultiplySparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.PowCurveSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.ReverseBinaryStepFunctionSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.SubtractionSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.SumSparkNode));
      // The Intel block inside this list starts at position 34 (18 + 16) and ends at 70 (34 + 37 -
      // 1).
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.ClosestEnemyUnitModelSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.ClosestEnemyUnitSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.ClosestFriendlyUnitModelSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(ClosestUnitSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.CurrentCaptureHpSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.CurrentPlayerSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.CurrentPlayerUnitsSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.EnemyBaseSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.EnemySumAttackLowSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Impl.EnemyUnitsSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.GetBaseDamageToTargetSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Impl.GetScoutingTileScoreSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Impl.GetTensionTileScoreSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Impl.GetVulnerabilityTileScoreSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.MaxCaptureHpSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.MaxHPSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.MaxMapDistanceSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.NumUnitsOfClassSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.NumUnitsSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.OpponentSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.PlayerFundsSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.PlayerTurnSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.PredictDamageToUnitSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.StartingFundsSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.TileThreatScoreSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.TileThreatScoreStatelessSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitCanCounterSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitCaptureRateSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitCurrTileSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitHealthSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitMoveRangeSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitScoreSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitThreatRangeSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitTypeToUnitModelSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitValueSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.WeakestEnemyTypeSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.WeakestPlayerUnitSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.DamageToUnitSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.DistanceSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.IsTileInAttackRangeSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.BuildingModelToTileSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitClassSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitCountSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitModelToUnitTypeSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.UnitTileSparkNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.OpeningUnitUtilityNode));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.ScoredMapSparkNode));
      // The strategies sit at positions 81 to 83.
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.BalancedStrategy));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.DefensiveStrategy));
      result[typeof(INamedAttribute)].Add(typeof(RalveZa.Spark.Data.SparkAllInStrategy));
      // The component effects sit at positions 84 to 92, the end of this list.
      result[typeof(INamedAttribute)].Add(typeof(ArmorComponentEffectModel));
      result[typeof(INamedAttribute)].Add(typeof(AttackDamageComponentEffectModel));
      result[typeof(INamedAttribute)].Add(typeof(BlockComponentEffectModel));
      result[typeof(INamedAttribute)].Add(typeof(ChargeComponentEffectModel));
      result[typeof(INamedAttribute)].Add(typeof(DamageOverTimeComponentEffectModel));
      result[typeof(INamedAttribute)].Add(typeof(DisplacementComponentEffectModel));
      result[typeof(INamedAttribute)].Add(typeof(FrenzyComponentEffectModel));
      result[typeof(INamedAttribute)].Add(typeof(SlowComponentEffectModel));
      result[typeof(INamedAttribute)].Add(typeof(StunComponentEffectModel));
      // These are the 111 trigger actions. None of them is in the INamedAttribute list, so a
      // lookup through that key never returns a trigger type. This list, and the value and event
      // lists below, each stand on their own.
      result[typeof(TriggerActionAttribute)] = new List<Type>();
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.AddFtueUIAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.AddFtueUnitAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.AddPlayerPaintedTilesTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.ApplyPromotionAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.CenterCameraToTileAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.ChangeCameraShotAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.ChangeCameraZoomAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.ClearUiMarkerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.CompleteObjectiveTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.CreateAndLoadMissionTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.DecreaseCounterTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.DeploySelectedCeoOnTileTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.DisableInputUIAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.DispatchSignalTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.DisplayCeoSelectionIfApplicableTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.DisplayObjectivesIfApplicableTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.DisplayUnitDialogueTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.DisplayUnitInfoPanelTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.ExecuteAITriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.FaceUnitAtTileTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.FadeScreenTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.FailObjectiveTriggerAction));
      // FocusCarouselOnItemTriggerAction comes from RalveZa.TriggerSystem.Impl rather than its
      // Actions sub-namespace, and so does PointToCarouselIndexTriggerAction further down. The
      // namespace plays no part in which key a type is listed under.
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.FocusCarouselOnItemTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.GoToScreenTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.GrantItemTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.GrantTutorialKeycardTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.HideUnitDialogueTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.HideUnitInfoPaneleTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.HighlightTileAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.HighlightUIAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.IncreaseCounterTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.IncreaseObjectivePointsUnitKilledTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.IncreasePlayerFundsTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.IncrementObjectiveProgressTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.KillUnitTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.LoadSceneAdditiveTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.LoadUiPrefabIntoMarkerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.LockCameraAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.MoveCursorAndTapAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.PaintTileTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.PlayMatchMusicTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.PlayMusicAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.PlaySoundFXAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.PlayTurnTransitionTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.PlayVideoAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.CreateLootTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.ExecuteAttackUnitPlayerCommandTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.ExecuteCreateUnitPlayerCommandTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.ExecuteEndTurnPlayerCommandTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.ExecuteGameOverPlayerCommandTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.ExecuteMoveUnitPlayerCommandTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.PointToCarouselIndexTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.RecenterCameraAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.RemoveFtueUIAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.RemoveFtueUnitAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.RemovePlayerPaintedTilesTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.RemovePlayerStateFromPlayerStateGroupTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.ResetCurrentViewTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SendGenericAnalysticRecordTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetBackButtonStateTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetCinematicModeTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetCurrentTurnTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetCustomStateDataTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetDayLabelVisibilityTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetFtueStateTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetInputAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetMatchInputTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetObjectiveMessageTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetObjectiveScoresVisibilityTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetObjectiveTextTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetPauseButtonVisibilityTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetPlayerBonusObjectiveValueTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetPlayerCommandConfigurationTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetPlayerControlersVisibilityTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetSelectedTransitionStateTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetTileGridVisibilityTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetUnitDestroyedCelebrationOnOffTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetUnitDraggingStateTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetUnitMovedThisTurnTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetUnitStateTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetUserProfileVisibilityTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetVipUnitTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetupAITriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.ShowSimpleFormattedTextTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.StartFtueEndSequenceAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.StartPlayerControllerTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.StopAiTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.StopMusicAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.TileHasUnitValueProvider));
      // Entries here need not follow the TriggerAction naming used above. A type belongs under a
      // key only because it is listed there, whatever it is called.
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.PointAtCoord));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.PointAtUIElement));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.PointAtXY));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.RemovePointAtUI));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.RemovePointAtXY));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.RemoveTutorialMessage));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.ResetVisualState));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetAllButtonsState));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetButtonState));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.SetVisualState));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.WaitScreenTapAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.WaitUntilIDClicked));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.WaitXSeconds));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.UnloadCurrentMatchTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.UpdateObjectiveProgressTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.WaitForCommandTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.WaitForInventoryItemByTemplateIdTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.WaitForPurchaseButtonEnabledTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.WaitForTileTappedTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.WaitForUnitTappedTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.WaitTriggerAction));
      result[typeof(TriggerActionAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.WaitUntilIDWithPatternClicked));
      // Operators and value providers share this one key: 8 operators come first, then 84 value
      // providers, for 92 entries. The list has no marker between the two kinds, so a caller that
      // wants only one kind has to tell them apart itself.
      result[typeof(TriggerValueAttribute)] = new List<Type>();
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Operators.EqualBoolOperator));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Operators.EqualNumberOperator));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Operators.EqualStringOperator));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Operators.GreaterThanOperator));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Operators.LessThanOperator));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Operators.NotBoolOperator));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Operators.NotEqualBoolOperator));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Operators.NotEqualStringOperator));
      // Value providers begin here, at position 8 of this list, and run to the end at position 91.
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.ActivePlayerStateGroupValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.AddIntsTriggerValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.ContractIntsTriggerValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.CurrentDayValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.CurrentPlayerIndexValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.CurrentTurnValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.CurrentViewValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.ApplicablePromotionValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.AttackDamageValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.AttackingUnitValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.DestroyedBuildingValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.FtueTotalEndTurnValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.KilledUnitOwnerValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.KilledUnitValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.KillingUnitValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.LastCreatedUnitValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.TargetUnitValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.TriggeringPlayerValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetBuildingFromUnitBuildingValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetBuildingOwnerValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetBuildingTileValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetBuildingTypeValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetCameraByTagValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetCeoValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetCounterValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetCurrentPlayerObjectivesBonusPointsTriggerValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetCurrentPlayerValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetCustomStateDataTriggerValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetEntityNameValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetEntityOwnerValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetHQValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetNumberOfPaintedTilesTriggerValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetNumberOfUnitsOfTypeValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetObjectiveIdValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetOpponentValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetPathValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetPlayerByIndexValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetPlayerIdValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetPlayerStateFromPlayerStateGroupValue));
      // GetPlayerWithBiggestBonusScoreTriggerValue is taken from the Actions namespace but
      // registered here under TriggerValueAttribute. The key, not the namespace, decides where a
      // lookup finds it.
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Actions.GetPlayerWithBiggestBonusScoreTriggerValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetSceneByIdValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetTileAtValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetTilesInRadiusValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetTriggerIdValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetTypeValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetUIPositionValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetUnitAliveValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetUnitAtValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetUnitClassValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetUnitOwnerTriggerValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetUnitTileValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetUnitTypeValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetUnitValueValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetUserPlayerValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.GetViewIdByNameValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.HTOPointsValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.HasNotSeenMatchTransitionValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.IsBuildingUnitValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.IsFtueFlowTriggerValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.IsObjectiveCompleteValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.IsPlayersEqual));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.IsDravavikDeployValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.IsUnitCeoValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.IsUnitVipValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.ItemWithTemplateIdExistsInInventoryValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.MovementRangeOfUnitValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.NumberOfAliveUnitsValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.NumberOfBuildingsValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.PathDataBankValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.PlayerTeamTriggerValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.ColorValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.Vector2Value));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.Vector3Value));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.RangeOfTileValues));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.RetrieveUnitModelByUidValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.ScreenToWorldPointValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.SelectedAttachmentSlotTypeIdValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.TeamColorTriggerValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.TileToTileModelCollectionValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.TriggeringUnitTriggerValue));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.TutorialKeycardExistsValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.Vector2To3ValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.Vector3To2ValueProvider));
      result[typeof(TriggerValueAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.ValueProviders.WorldToScreenPointValueProvider));
      result[typeof(TriggerEventAttribute)] = new List<Type>();
      // A TriggerEventAttribute lookup returns these 22 trigger event types in this order.
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.BuildingDestroyedTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.DeployMenuOpenTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.MatchInitializedTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.MoveUnitToTileTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.OnAllUnitsMoved));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.OnEndTurnCommandTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.OnGachaRewardsTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.OnUsernamePresentedEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.PlayerCommandExecutedTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.PlayerTurnStartedTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.PlayerTurnStateEnteredTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.StartFtueTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.TileRangeTappedTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.TileTappedTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.TriggerPressedTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.TriggerTutorialEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.UnitAttackTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.UnitCreatedTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.UnitDestroyedTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.UnitKilledUnitTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.UnitSelectedTriggerEvent));
      result[typeof(TriggerEventAttribute)].Add(typeof(RalveZa.TriggerSystem.Impl.Events.ViewPresentedTriggerEvent));
      result[typeof(SparkModuleAttribute)] = new List<Type>();
      // These are six modules, all from RalveZa.Spark.Impl.
      result[typeof(SparkModuleAttribute)].Add(typeof(RalveZa.Spark.Impl.SparkActionExecutorBlackboardExpert));
      result[typeof(SparkModuleAttribute)].Add(typeof(RalveZa.Spark.Impl.SparkActionBlackboardExpert));
      result[typeof(SparkModuleAttribute)].Add(typeof(RalveZa.Spark.Impl.SparkDifficultyBlackboardExpert));
      result[typeof(SparkModuleAttribute)].Add(typeof(RalveZa.Spark.Impl.SparkSensorBlackboardExpert));
      result[typeof(SparkModuleAttribute)].Add(typeof(RalveZa.Spark.Impl.SparkStrategyBlackboardExpert));
      result[typeof(SparkModuleAttribute)].Add(typeof(RalveZa.Spark.Impl.WeightedActionGeneratorBlackboardExpert));
      result[typeof(SparkSensorAttribute)] = new List<Type>();
      // This is a one-entry list. A SparkSensorAttribute lookup returns a list of length 1, not
      // the sensor type itself.
      result[typeof(SparkSensorAttribute)].Add(typeof(RalveZa.Spark.Impl.EnemyUnitsSparkSensor));
      // The finished table holds 18 keys, each with at least one type, so no registered key yields
      // an empty list. Any attribute type outside those 18 has no entry at all.
      return result;
    }

    /// <summary>
    /// Reflection scan over every loaded assembly. It counts an attribute inherited from a base
    /// class as a match because `inherit` is true. Assembly.GetTypes throws
    /// ReflectionTypeLoadException if any type in an assembly cannot be loaded.
    /// </summary>
    private static List<Type> InternalGetTypesByAttribute<T>() {
      List<Type> types = new List<Type>();

      foreach (Assembly assem in AppDomain.CurrentDomain.GetAssemblies()) {
        foreach (Type type in assem.GetTypes()) {
          if (type.GetCustomAttributes(typeof(T), true).Length > 0) {
            types.Add(type);
          }
        }
      }

      return types;
    }
    /// <summary>
    /// Returns null when t does not carry T. It throws AmbiguousMatchException when t carries more
    /// than one T.
    /// </summary>
    public static T GetAttribute<T> (Type t) where T : Attribute {
      // Attribute.GetCustomAttribute with a Type argument also searches the base classes of t, and
      // it matches attributes whose type is T or derives from T. The cast of the non-generic
      // result to T succeeds for null, so an absent attribute comes back as null rather than
      // throwing here.
      return (T)Attribute.GetCustomAttribute (t, typeof (T));
    }

    /// <summary>
    /// Builds a map from attribute id to type for every registered type of T. Every registered type
    /// must actually carry T: a null attribute makes `.id` throw NullReferenceException.
    /// </summary>
    public static Dictionary<string, Type> GetAttributeDictionary<T>() where T : Attribute, INamedAttribute {
      // A new dictionary is made on every call, with default string comparison, so ids match
      // exactly and case matters: "Move" and "move" would be two keys.
      Dictionary<string, Type> nameTypeDict = new Dictionary<string, Type>();

      // Goes through the cache, so an attribute type with no registry entry ends here with
      // KeyNotFoundException. For a registered key the loop runs once per listed type. With
      // ScoredMapAlgorithmAttribute that is six passes, giving six entries when the ids differ.
      List<Type> types = GetTypesByAttribute<T>();
      foreach (Type type in types) {
        // The attribute is read back from each type by reflection on every call, and nothing here
        // caches the id. If the id is null, the assignment below throws ArgumentNullException, and
        // the partly filled dictionary is lost with the exception.
        T namedAttribute = GetAttribute<T>(type);
        // Duplicate ids do not throw: the type listed later in the registry replaces the earlier
        // one. For example, two types with id "x" leave only the second.
        nameTypeDict[namedAttribute.id] = type;
      }
      
      // The caller gets its own dictionary, so changing it does not touch the cache or any other
      // caller's result.
      return nameTypeDict;
    }

    /// <summary>
    /// Groups the registered types first by attribute category and then by id. The same id in two
    /// categories gives two separate entries, not a clash.
    /// </summary>
    public static Dictionary<string, Dictionary<string, Type>> GetCategorizedAttributeDictionary<T>() where T : Attribute, ICategorizedNamedAttribute {
      // Outer keys are categories and inner keys are ids, both compared as exact, case-sensitive
      // strings. For example, type A (category "c", id "x") and type B (category "c", id "y") give
      // one outer entry holding two inner entries.
      var categorizedNameTypeDict = new Dictionary<string, Dictionary<string, Type>>();

      // An unregistered T throws KeyNotFoundException from the cache lookup before the loop
      // starts.
      List<Type> types = GetTypesByAttribute<T>();
      foreach (Type type in types) {
        // A null attribute makes the category read below throw NullReferenceException. A null
        // category makes ContainsKey throw ArgumentNullException. In either case no result is
        // returned.
        T namedAttribute = GetAttribute<T>(type);

        // The inner dictionary is created the first time a category appears. The outer map
        // therefore holds only categories with at least one type, and an empty registry list gives
        // an empty map.
        if (!categorizedNameTypeDict.ContainsKey(namedAttribute.category)) {
          categorizedNameTypeDict[namedAttribute.category] = new Dictionary<string, Type>();
        }
        // The inner dictionary is fetched by reference, so writing to nameTypeDict fills the entry
        // stored in the outer map without any write-back.
        var nameTypeDict = categorizedNameTypeDict[namedAttribute.category];

        // Within a category, a repeated id is overwritten by the later registry entry, as in
        // GetAttributeDictionary.
        nameTypeDict[namedAttribute.id] = type;
      }
      
      // The map is built fresh on each call, so callers may change it without affecting the
      // registry or other callers.
      return categorizedNameTypeDict;
    }

    /// <summary>
    /// Same grouping as the overload above, but each value is `trans(type)`. trans runs once per
    /// registered type, in registry order.
    /// </summary>
    public static Dictionary<string, Dictionary<string, TDicttype>> GetCategorizedAttributeDictionary
      <T, TDicttype>(Func<Type, TDicttype> trans)
      where T : Attribute, ICategorizedNamedAttribute {
      // This builds the same structure as the overload above, but the inner values have the
      // caller's type. For example, trans = t => t.Name stores each type's name in place of the
      // type itself.
      var categorizedNameTypeDict = new Dictionary<string, Dictionary<string, TDicttype>>();

      // Registry order is the order in which trans is called. An unregistered T throws
      // KeyNotFoundException before trans runs even once.
      List<Type> types = GetTypesByAttribute<T>();
      foreach (Type type in types) {
        // The same null rules apply as in the overload above. A null attribute or a null category
        // throws before trans runs for this type, so by then trans has run only for the types
        // earlier in the list.
        T namedAttribute = GetAttribute<T>(type);

        if (!categorizedNameTypeDict.ContainsKey(namedAttribute.category)) {
          categorizedNameTypeDict[namedAttribute.category] = new Dictionary<string, TDicttype>();
        }
        var nameTypeDict = categorizedNameTypeDict[namedAttribute.category];

        // When an id repeats within a category, trans still runs for the earlier type, but its
        // result is discarded. Any exception from trans escapes and leaves no dictionary returned.
        nameTypeDict[namedAttribute.id] = trans(type);
      }
      
      // Values from trans are stored as given, null included. A null value still counts as an
      // entry, so ContainsKey on the inner map reports true for that id.
      return categorizedNameTypeDict;
    }
  }
}
