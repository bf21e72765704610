using UnityEngine;

namespace RalveZa
{
	/**
	 * <summary>Interface for the effect component models</summary>
	 */
	public interface IComponentEffectModel
	{
		/**
		 * <summary>Get the Id of the component</summary>
		 * <return>The string represntation of the id</return>
		 */
		string effectId { get; }

		/**
		 * <summary>Get the type of the component</summary>
		 * <return>The string represntation of the type</return>
		 */
		string effectType { get; }

		/**
		 * <summary>Get the duration of the effect</summary>
		 * <return>The int value of the wait</return>
		 */
		int duration { get; }

		/**
		 * <summary>A id representing the visual effect</summary>
		 * <return>The int value of the visualId</return>
		 */
		string visualId { get; }

		/**
		 * <summary>Whether the effect is positive, negative or depends on which unit was targeted</summary>
		 * <return>Status polarity of the effect</return>
		 */
		StatusEffectPolarity effectPolarity { get; }

		/**
		 * <summary>Whether the effect changes serializable unit state</summary>
		 * <return>Whether the effect changes serializable unit state</return>
		 */
		bool statusEffectChangesSerializedUnitData { get; }

		/**
		 * <summary>Initializes the Effect from a vo</summary>
		 */
		void Init(ComponentEffectVO vo);
			
		/**
		 * <summary>Adds a new Status Effect to the targetUnit</summary>
		 * <param name="targetUnit">The unit the effect is being added to</param>
		 * <param name="sourceUnitUID">The unit that applied the effect</param>
		 * <return>The new UnitStatusEffect created for this effect</return>
		 */
		UnitStatusEffectModel AddNewEffect(UnitModel targetUnit, int sourceUnitUID);
			
		/**
		 * <summary>Removes a Status Effect to the targetUnit</summary>
		 * <param name="targetUnit">The unit the effect is being removed from</param>
		 * <param name="statusEffect">The Status Effect Instance being removed</param>
		 * <return>The Status Effect that was removed, null if it didnt remove anything</return>
		 */
		UnitStatusEffectModel RemoveEffect(UnitModel targetUnit, UnitStatusEffectModel statusEffect);
			
		/**
		 * <summary>Apply the status effect e.g. for spreading corruption, or countering corruption</summary>
		 * <param name="targetUnit">The unit the effect is being updated, can be anything, including the traget unit within the status effect</param>
		 * <param name="statusEffect">The Status Effect Instance being updated</param>
		 * <param name="isTargetUnitsCurrentTurn">Whether this is the current turn for the targeted unit</param>
		 * <return>Whether the update killed the unit</return>
		 */
		bool UpdateEffect(UnitModel targetUnit, UnitStatusEffectModel statusEffect, bool isTargetUnitsCurrentTurn);
			
		/**
		 * <summary>Applies the execution effect on the unit</summary>
		 * <param name="targetUnit">The unit the effect is being applied to, can be anything, including the traget unit within the status effect</param>
		 * <param name="statusEffect">The Status Effect Instance being removed</param>
		 * <param name="isTargetUnitsCurrentTurn">Whether this is the current turn for the targeted unit</param>
		 */
		void ApplyEffect(UnitModel targetUnit, UnitStatusEffectModel statusEffect, bool isTargetUnitsCurrentTurn);
			
		/**
		 * <summary>Adds a view component for the effect to the provided gameobject.</summary>
		 * <return>The view component that has been added.</summary>
		 * <param name="targetGameObject">The ui container which will hold this status effect.</param>
		 * <param name="status">The status effect being added.</param>
		 */
		UnitStatusEffectView AddViewComponent(GameObject targetGameObject, UnitStatusEffectModel status);
			
		/**
		 * <summary>Gets a view component for the effect to the provided gameobject.</summary>
		 * <return>The view component that has been gotten.</summary>
		 * <param name="targetGameObject">The ui container which will hold this status effect.</param>
		 * <param name="status">The status effect being added.</param>
		 */
		UnitStatusEffectView GetViewComponent(GameObject targetGameObject, UnitStatusEffectModel status);
		
		/**
		 * <summary>Conditionally adds a view component for the effect to the provided gameobject.</summary>
		 * <return>The view component that has been added or retrieved.</summary>
		 * <param name="targetGameObject">The ui container which will hold this status effect.</param>
		 * <param name="status">The status effect being added.</param>
		 */
		UnitStatusEffectView ConditionallyAddViewComponent(GameObject targetGameObject, UnitStatusEffectModel status);
			
		/**
		 * <summary>Removes a view component for the effect to the provided gameobject.</summary>
		 * <param name="targetGameObject">The ui container which will hold this status effect.</param>
		 * <param name="effectVisualId">The id of the visualId from the status effect model.</param>
		 */
		void RemoveViewComponent(GameObject targetGameObject, string effectVisualId);
	}
}
