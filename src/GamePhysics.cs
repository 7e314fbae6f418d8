using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.Physics2D;
using Sce.PlayStation.HighLevel.GameEngine2D;


namespace HermitCrabInSpace{
public class GamePhysics:PhysicsScene{
	public const float PtoM=10.0f;
	public const float pi=3.1415927f;
	public const float RIGHT=0.0f;
	public const float LEFT=pi;
	public const float UP=pi/2;
	public const float DOWN=-pi/2;
	private float _screenWidth;
	private float _screenHeight;
	
	public bool[] bodiesUsed;
	public bool[] jointsUsed;
	
	public Vector2 wall_wide;
	public Vector2 wall_tall;
	
	private int maxBodies=250;
	
	private float wallSize=0.4f;
	
	//tile vars
	public Vector2 smallBoxSize=new Vector2(2.0f,2.0f);
	public float smallDebrisSize=2.0f;
	
	//mass vars for various objects
	private float tileMass=1.0f;
	private float debrisMass=1.0f;
	
	public enum ShapeType{
		WALL_WIDE,
		WALL_TALL,
		SMALL_BOX,
		SMALL_DEBRIS
	};
	
	//initalise game scene
	public GamePhysics(float boxSize){
		Console.WriteLine("JOINTS: "+sceneJoints.Length);
		
		_screenWidth=Director.Instance.GL.Context.GetViewport().Width;
		_screenHeight=Director.Instance.GL.Context.GetViewport().Height;
		
		//wall setup
		wall_tall=new Vector2(wallSize,boxSize/2);
		wall_wide=new Vector2(boxSize/2,wallSize);
		
		
		//setup
		InitScene();
		// Gravity and restitution are set after InitScene, so these values replace whatever
		// InitScene set.
		Gravity=new Vector2(0.0f,0.0f); //no gravity
		restitutionCoeff=0.75f;//applied to every object
		//above can be changed if gravity exists
		
		//bool arrays for bodies
		bodiesUsed=new bool[maxBodies];
		// Joint slots are capped at maxBodies as well.
		jointsUsed=new bool[maxBodies];
		
		for(int iter=0;iter<maxBodies;++iter){
			bodiesUsed[iter]=false;
			jointsUsed[iter]=false;
		}
		
		NumBody=0;
		NumJoint=0;
		
		setupShapes();
		
		//coordinate game to physics setup
		
		setupBodies();
		
	}
	
	
	
	//setup functions ----------------------
	private void setupShapes(){
		// The ShapeType values are used directly as indexes into sceneShapes, so the enum order
		// has to match these slots and NumShape.
		sceneShapes[(int)ShapeType.WALL_WIDE]=new PhysicsShape(wall_wide);
		sceneShapes[(int)ShapeType.WALL_TALL]=new PhysicsShape(wall_tall);
		sceneShapes[(int)ShapeType.SMALL_BOX]=new PhysicsShape(smallBoxSize);
		sceneShapes[(int)ShapeType.SMALL_DEBRIS]=new PhysicsShape(smallDebrisSize);
		NumShape=4;
	}
	
	private void setupBodies(){
		//wall screen setup, 4 walls
		int num=getNextUnusedBodyNum();
		// Walls are given a very large mass so that collisions barely move them.
		sceneBodies[num]=new PhysicsBody(sceneShapes[(int)ShapeType.WALL_TALL], 1.0e+37f);
		// The walls sit at plus or minus half the box size from the origin, which gives a play
		// area centred on (0,0).
		sceneBodies[num].position=new Vector2(-wall_wide.X,0);//WALL MODIFIER x -1 instead of 1
		sceneBodies[num].rotation=0.0f;
		sceneBodies[num].shapeIndex=(uint)ShapeType.WALL_TALL;
		//3 more
		
		num=getNextUnusedBodyNum();
		sceneBodies[num]=new PhysicsBody(sceneShapes[(int)ShapeType.WALL_WIDE], 1.0e+37f);
		sceneBodies[num].position=new Vector2(0,(wall_tall.Y));
		sceneBodies[num].rotation=0.0f;
		sceneBodies[num].shapeIndex=(uint)ShapeType.WALL_WIDE;
		
		num=getNextUnusedBodyNum();
		sceneBodies[num]=new PhysicsBody(sceneShapes[(int)ShapeType.WALL_WIDE], 1.0e+37f);
		sceneBodies[num].position=new Vector2(0,-(wall_tall.Y));
		sceneBodies[num].rotation=0.0f;
		sceneBodies[num].shapeIndex=(uint)ShapeType.WALL_WIDE;
		
		num=getNextUnusedBodyNum();
		sceneBodies[num]=new PhysicsBody(sceneShapes[(int)ShapeType.WALL_TALL], 1.0e+37f);
		sceneBodies[num].position=new Vector2(wall_wide.X,0);
		sceneBodies[num].rotation=0.0f;
		sceneBodies[num].shapeIndex=(uint)ShapeType.WALL_TALL;
	}
	
	//ship built with tile0 centred in screen,
	public PhysicsBody createShip(Vector2 pos){
		int num=getNextUnusedBodyNum();
		sceneBodies[num]=new PhysicsBody(sceneShapes[(int)ShapeType.SMALL_BOX], tileMass);
		sceneBodies[num].position=pos;
		sceneBodies[num].rotation=0;
		sceneBodies[num].shapeIndex=(uint)ShapeType.SMALL_BOX;
		
		return sceneBodies[num];
		
	}
	
	//adds tile to pos[x,y] offset from python
	//returns body reference to create joint and offset
	public PhysicsBody addTile(PhysicsBody body, Vector2 offset){
		// body must already be registered; getBodyId returns -1 otherwise, and the uint cast turns
		// that into a huge index.
		uint bodyId1=(uint)getBodyId(body);
		
		// Spaces the tiles 5% further apart than the offset asks, e.g. an offset of (2,0) places
		// the new tile 2.1 away.
		offset*=1.05f;
		
		int num=getNextUnusedBodyNum();
		sceneBodies[num]=new PhysicsBody(sceneShapes[(int)ShapeType.SMALL_BOX], tileMass);
		
		//apply offset to new positions
		Vector2 new_offset=sceneBodies[bodyId1].position+offset.Rotate(sceneBodies[bodyId1].rotation);
		
		sceneBodies[num].position=new_offset;
		sceneBodies[num].rotation=sceneBodies[bodyId1].rotation;
		sceneBodies[num].shapeIndex=(uint)ShapeType.SMALL_BOX;
		
		return sceneBodies[num];
		//need to create joint now seperately as body is added
	}
	
	public void addJoint(PhysicsBody body1, PhysicsBody body2){
		uint id1=(uint)getBodyId(body1);
		uint id2=(uint)getBodyId(body2);
		
		int num=getNextUnusedJointNum();
		sceneJoints[num]=joinBodies(id1,id2);
	}
	
	//returns joint with reference positions
	public PhysicsJoint joinBodies(uint id1, uint id2){
		PhysicsBody body1=sceneBodies[id1];
		PhysicsBody body2=sceneBodies[id2];
				
		// The anchor is body2's position, so the joint pivots at the centre of the second tile.
		return new PhysicsJoint(body1,body2,body2.position,id1,id2){
			axis1Lim=new Vector2(0.5f,0.0f), axis2Lim=new Vector2(0.0f,0.5f), angleLim=1.0f
		};
	}
	
	//adds debris and returns new tile indicie to user to store in debris list
	public PhysicsBody addDebris(Vector2 pos, Vector2 vel, float rot){
		int num=getNextUnusedBodyNum();
		sceneBodies[num]=new PhysicsBody(sceneShapes[(int)ShapeType.SMALL_DEBRIS], debrisMass);
		sceneBodies[num].position=pos;
		sceneBodies[num].rotation=0.0f;
		sceneBodies[num].shapeIndex=(uint)ShapeType.SMALL_DEBRIS;
		
		sceneBodies[num].velocity=vel;
		sceneBodies[num].angularVelocity=rot;
		
		return sceneBodies[num];
	}
	
	
	
	//removal functions --------------------------
	//remove every joint affecting a body, would be expensive code otherwise
	public void removeJoints(PhysicsBody body){
		
		//check for each joint with body
		uint body_id=(uint)getBodyId(body);
		for(int iter=0;iter<NumJoint;++iter){
			if(jointsUsed[iter] && sceneJoints[iter].GetIndex1()==body_id ||
				sceneJoints[iter].GetIndex2()==body_id){
				freeJoint(iter);
			}
		}
	}
	
	//returns the next indice in the bodies array then increments
	public int getNextUnusedBodyNum(){
		// Bodies are appended in order and never reuse gaps, since freeBody closes each gap by
		// shifting; bodiesUsed is never read here.
		return NumBody++;
	}
	
	/// <summary>
	/// Takes the lowest free joint slot and marks it used; returns -1 when all maxBodies slots are
	/// taken.
	/// </summary>
	public int getNextUnusedJointNum(){
		for(int iter=0;iter<maxBodies;++iter){
			if(!jointsUsed[iter]){
				jointsUsed[iter]=true;
				// NumJoint is a high-water mark, one past the highest slot ever used, so loops up
				// to it also visit freed placeholder slots.
				if(iter+1>NumJoint){
					NumJoint=iter+1;
				}
				return iter;
			}
		}
		Console.WriteLine("OUT OF JOINTS");
		return -1;
	}
	
	//clears null joint in array then switches its used bool off
	//NOTE: tile being removed has all joints removed in python
	public void freeJoint(int num){
		SceneJoints[num]=null;
		// The freed slot gets a placeholder joint from body 0 to itself, so loops over NumJoint
		// can still call GetIndex1 and GetIndex2 on it.
		sceneJoints[num]=new PhysicsJoint(sceneBodies[0],sceneBodies[0],sceneBodies[0].position,0,0);
		jointsUsed[num]=false;
	}
	
	//clears the body, shifts the array down and re-indexes the joints
	public void freeBody(PhysicsBody body){
		if(body==null){
			return;
		}
		
		int index=getBodyId(body);
		if(index==-1){
			return;
		}
		
		sceneBodies[index].Clear();
		sceneBodies[index]=null;
		
		int iter=index;
		//shove array down to remove nulls
		for ( ; iter<NumBody; ++iter){
			sceneBodies[iter]=sceneBodies[iter+1];
		}
		NumBody--;
		
		for(iter=0;iter<NumBody;++iter){
			if(sceneBodies[iter]==null){
				Console.WriteLine(iter+" makes me weep");
			}
		}
		
		//remove/edit joints connected to object
		for(iter=0;iter<NumJoint;++iter){
			
			// Runs after the bodies have shifted down, so a joint on any higher index now points
			// one slot too high and is rebuilt with the index lowered by one.
			if(sceneJoints[iter].GetIndex1()==index ||
				sceneJoints[iter].GetIndex2()==index){
				freeJoint(iter);
			}else if(sceneJoints[iter].GetIndex1()>index ||
				sceneJoints[iter].GetIndex2()>index){
				int new1=(int)sceneJoints[iter].GetIndex1();
				int new2=(int)sceneJoints[iter].GetIndex2();
				if(new1>index){new1--;}
				if(new2>index){new2--;}
				
				sceneJoints[iter]=null;
				sceneJoints[iter]=joinBodies((uint)new1, (uint)new2);
			}
		}
	}
	
	//returns the indice of a body used in python
	//NOTE: returns -1 if object not found
	public int getBodyId(PhysicsBody body){
		// Matches by reference, and only over slots below NumBody.
		for(int iter=0;iter<NumBody;++iter){
			if(sceneBodies[iter]==body){
				return iter;
			}
		}
		
		Console.WriteLine("FUCK MAN IT DOESN'T EXIST");
		return -1;
	}
	
}

}
