// A plain stand-in for the PlayStation Mobile SDK's Physics2D, not the SDK: the scene's arrays and the
// members the game calls. Nothing in the game steps the physics, so it simulates nothing.
using System;
using Sce.PlayStation.Core;

namespace Sce.PlayStation.HighLevel.Physics2D
{
	public class PhysicsScene
	{
		// 250 bodies and joints, and the one slot past the last body that a shift down reads.
		public PhysicsBody[] sceneBodies = new PhysicsBody[251];
		public PhysicsShape[] sceneShapes = new PhysicsShape[100];
		public PhysicsJoint[] sceneJoints = new PhysicsJoint[250];
		public PhysicsJoint[] SceneJoints { get { return sceneJoints; } }
		public int NumBody, NumShape, NumJoint;
		public Vector2 Gravity;
		public float restitutionCoeff;

		public virtual void InitScene ()
		{
			Array.Clear (sceneBodies);
			Array.Clear (sceneShapes);
			Array.Clear (sceneJoints);
			NumBody = NumShape = NumJoint = 0;
			Gravity = new Vector2 (0, -9.8f);
			restitutionCoeff = 0;
		}
	}

	public class PhysicsShape
	{
		// A box from its half size, or a sphere from its radius.
		public PhysicsShape (Vector2 halfSize) {}
		public PhysicsShape (float radius) {}
	}

	public class PhysicsBody
	{
		public Vector2 position, velocity;
		public float rotation, angularVelocity;
		public uint shapeIndex;
		public PhysicsBody (PhysicsShape shape, float mass) {}
		public void Clear () { velocity = new Vector2 (0, 0); angularVelocity = 0; }
	}

	public class PhysicsJoint
	{
		public readonly Vector2 anchor;
		readonly uint index1, index2;
		public Vector2 axis1Lim, axis2Lim;
		public float angleLim;
		public PhysicsJoint (PhysicsBody body1, PhysicsBody body2, Vector2 anchor, uint index1, uint index2) { this.anchor = anchor; this.index1 = index1; this.index2 = index2; }
		public uint GetIndex1 () { return index1; }
		public uint GetIndex2 () { return index2; }
	}
}
