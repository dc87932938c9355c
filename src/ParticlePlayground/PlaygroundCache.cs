/*
 * Stores particle state as parallel arrays, one array per attribute, with one element per particle
 * in each array. Every array is public and serializable, so the state can be saved with whatever
 * object holds the cache. Clone produces a copy whose arrays no longer share memory with the
 * originals. Nothing here allocates or resizes the arrays or checks that their lengths agree, so
 * whoever fills the cache must size them.
 */
using UnityEngine;

namespace ParticlePlayground {
	/// <summary>
	/// Serializable lets Unity store these arrays with the object that holds this cache, so the
	/// particle state survives saving and reloading.
	/// </summary>
	[System.Serializable]
	public class PlaygroundCache {
		/// <summary>
		/// HideInInspector only hides each field from the Inspector; the array is still serialized,
		/// so more particles still mean more saved data.
		/// </summary>
		[HideInInspector]
		public float[] initialSize;
		[HideInInspector]
		public float[] size;
		[HideInInspector]
		public float[] rotation;
		[HideInInspector]
		public float[] life;
		[HideInInspector]
		public float[] lifetimeSubtraction;
		[HideInInspector]
		public float[] birth;
		[HideInInspector]
		public float[] birthDelay;
		[HideInInspector]
		public float[] death;
		[HideInInspector]
		public bool[] emission;
		[HideInInspector]
		public bool[] rebirth;
		[HideInInspector]
		public float[] lifetimeOffset;
		[HideInInspector]
		public Vector3[] velocity;
		[HideInInspector]
		public Vector3[] initialVelocity;
		[HideInInspector]
		public Vector3[] initialLocalVelocity;
		[HideInInspector]
		public Vector3[] position;
		[HideInInspector]
		public Vector3[] targetPosition;
		[HideInInspector]
		public Vector3[] targetDirection;
		[HideInInspector]
		public Vector3[] previousTargetPosition;
		[HideInInspector]
		public Vector3[] previousParticlePosition;
		[HideInInspector]
		public Vector3[] collisionParticlePosition;
		[HideInInspector]
		public Vector3[] localSpaceMovementCompensation;
		[HideInInspector]
		public Vector3[] scatterPosition;
		[HideInInspector]
		public float[] initialRotation;
		[HideInInspector]
		public float[] rotationSpeed;
		[HideInInspector]
		public Color32[] color;
		[HideInInspector]
		public Color32[] scriptedColor;
		[HideInInspector]
		public Color32[] initialColor;
		[HideInInspector]
		public int[] lifetimeColorId;
		[HideInInspector]
		public bool[] noForce;
		[HideInInspector]
		public bool[] isNonBirthed;
		[HideInInspector]
		public bool[] isFirstLoop;
		[HideInInspector]
		public bool[] simulate;
		[HideInInspector]
		public bool[] changedByProperty;
		[HideInInspector]
		public bool[] changedByPropertyColor;
		[HideInInspector]
		public bool[] changedByPropertyColorLerp;
		[HideInInspector]
		public bool[] changedByPropertyColorKeepAlpha;
		[HideInInspector]
		public bool[] changedByPropertySize;
		[HideInInspector]
		public bool[] changedByPropertyTarget;
		[HideInInspector]
		public bool[] changedByPropertyDeath;
		[HideInInspector]
		public int[] propertyTarget;
		[HideInInspector]
		public int[] propertyId;
		[HideInInspector]
		public int[] propertyColorId;
		[HideInInspector]
		public int[] manipulatorId;
		[HideInInspector]
		public int[] excludeFromManipulatorId;
		[HideInInspector]
		public bool[] isMasked;
		[HideInInspector]
		public float[] maskAlpha;

		/// <summary>
		/// Makes a deep copy by calling Array.Clone on each array. Every element type here is a
		/// value type (float, bool, int, Vector3, Color32), so copying an array also copies its
		/// elements, and writes to the clone never reach this cache. Every array must be non-null:
		/// Clone is called on each one without a check, and a null array throws a
		/// NullReferenceException.
		/// </summary>
		public PlaygroundCache Clone() {
			// Each field appears exactly once in this initializer, in a different order from the
			// declarations. A field added to the class must also be added here, or the clone
			// leaves it null.
			return new PlaygroundCache() {
				initialSize = initialSize.Clone() as float[],
				size = size.Clone() as float[],
				life = life.Clone() as float[],
				lifetimeSubtraction = lifetimeSubtraction.Clone() as float[],
				rotation = rotation.Clone() as float[],
				birth = birth.Clone() as float[],
				birthDelay = birthDelay.Clone() as float[],
				death = death.Clone() as float[],
				emission = emission.Clone() as bool[],
				rebirth = rebirth.Clone() as bool[],
				lifetimeOffset = lifetimeOffset.Clone() as float[],
				velocity = velocity.Clone() as Vector3[],
				initialVelocity = initialVelocity.Clone() as Vector3[],
				initialLocalVelocity = initialLocalVelocity.Clone() as Vector3[],
				position = position.Clone() as Vector3[],
				targetPosition = targetPosition.Clone() as Vector3[],
				targetDirection = targetDirection.Clone() as Vector3[],
				previousTargetPosition = previousTargetPosition.Clone() as Vector3[],
				previousParticlePosition = previousParticlePosition.Clone() as Vector3[],
				collisionParticlePosition = collisionParticlePosition.Clone() as Vector3[],
				localSpaceMovementCompensation = localSpaceMovementCompensation.Clone() as Vector3[],
				scatterPosition = scatterPosition.Clone() as Vector3[],
				initialRotation = initialRotation.Clone() as float[],
				rotationSpeed = rotationSpeed.Clone() as float[],
				color = color.Clone() as Color32[],
				scriptedColor = scriptedColor.Clone() as Color32[],
				initialColor = initialColor.Clone() as Color32[],
				lifetimeColorId = lifetimeColorId.Clone() as int[],
				noForce = noForce.Clone() as bool[],
				changedByProperty = changedByProperty.Clone() as bool[],
				changedByPropertyColor = changedByPropertyColor.Clone() as bool[],
				changedByPropertyColorLerp = changedByPropertyColorLerp.Clone() as bool[],
				changedByPropertyColorKeepAlpha = changedByPropertyColorKeepAlpha.Clone() as bool[],
				changedByPropertySize = changedByPropertySize.Clone() as bool[],
				changedByPropertyTarget = changedByPropertyTarget.Clone() as bool[],
				changedByPropertyDeath = changedByPropertyDeath.Clone() as bool[],
				propertyTarget = propertyTarget.Clone() as int[],
				propertyId = propertyId.Clone() as int[],
				excludeFromManipulatorId = excludeFromManipulatorId.Clone() as int[],
				propertyColorId = propertyColorId.Clone() as int[],
				manipulatorId = manipulatorId.Clone() as int[],
				isMasked = isMasked.Clone() as bool[],
				maskAlpha = maskAlpha.Clone() as float[],
				isNonBirthed = isNonBirthed.Clone() as bool[],
				isFirstLoop = isFirstLoop.Clone() as bool[],
				simulate = simulate.Clone() as bool[]
			};
		}
	}
}
