/*
 * Builds an endless road in front of a moving object by taking inactive road, building and
 * street-object instances from one shared pool (go_Pool), placing them end to end, and handing the
 * oldest back once more than maxNumberPiecesStored are live. Start stocks the pool and places the
 * first straight, then Update adds one piece per frame through joining_pieces. joining_pieces
 * takes each piece type from the scripted list or from a random roll, and nextPosition derives its
 * position from the previous and next headings. Each piece's buildings and street objects are
 * recorded in per-piece lists that are retired in step with the road queue. A junction creates two
 * provisional side branches; junctionController watches movingReference, and resolveJunction keeps
 * the road the object follows and moves that branch's pieces and lists into the main ones. When
 * merging is on, MeshMergerSpawn components found by name in the scene are cleared and refilled
 * from the queues after each change.
 */
using UnityEngine;



using System.Collections.Generic;

public class terrainDynamicGenerator : MonoBehaviour {

        /// <summary>
        /// junctionController measures every distance from this object's position; while it is
        /// unset, junctionController logs a message and returns, so a pending junction is never
        /// resolved.
        /// </summary>
        public GameObject movingReference;
    public bool useBuildings = true;
    /// <summary>
    /// Used by getBuilding after six failed random lookups. When false, it first tries
    /// getBuildingRecursively, which may fill the slot with a larger size; either way, if nothing
    /// is found, one more clone of each prefab of the wanted size is instantiated.
    /// </summary>
    public bool instantiateMoreWhenBuildingNotFinded = true;
    public bool useEnviromentObjects = true;
    /// <summary>
    /// When true, fillWithObjects instantiates one clone of every environment prefab after a failed
    /// lookup and retries once; when false, that slot is left without an object.
    /// </summary>
    public bool instantiateMoreWhenObjectNotFinded = true;
    /// <summary>
    /// Turns on the lookup of the MeshMergerSpawn objects in Start and every clearList/merge call
    /// made after pieces change.
    /// </summary>
    public bool mergeEnable = true;
    /// <summary>
    /// When false and a queue holds at least 10 main pieces (5 for each junction branch), only the
    /// buildings of the first pieces in the queue are merged.
    /// </summary>
    public bool mergeAllBuildings = true;
    

    //gameobjects
    public GameObject[] terrainPrefabs;
    /// <summary>
    /// Every road array is searched by clone name, e.g. Road_LeftCorner&lt;n&gt;(Clone) with n
    /// drawn from 1 to the array length, so prefab names must follow that numbering for findOnPool
    /// to find their clones.
    /// </summary>
    public GameObject[] terrainLeftCornersPrefabs;
    public GameObject[] terrainRightCornersPrefabs;
    public GameObject[] terrainJunctionPrefabs;
    public GameObject[] terrainOffsetStartPrefabs;
    public GameObject[] terrainOffsetEndsPrefabs;
    /// <summary>
    /// Building clones are looked up as BuildingSize&lt;size&gt;-&lt;n&gt;(Clone), with n from 1 to
    /// the length of the matching size array.
    /// </summary>
    public GameObject[] buildingsPrefabsSize1;
    public GameObject[] buildingsPrefabsSize2;
    public GameObject[] buildingsPrefabsSize3;
    /// <summary>
    /// Percentages read by buildings_SizesPrioritySystem; only elements 0 and 1 are used, and
    /// whatever lies above their sum goes to the third outcome.
    /// </summary>
    public float[] priorityPerCentSystemBuildings;
    /// <summary>
    /// Bridge clones are looked up as BridgePrefab&lt;n&gt;(Clone); a bridge replaces all buildings
    /// of a straight.
    /// </summary>
    public GameObject[] bridgesPrefabs;
    /// <summary>
    /// fillWithObjects looks for clones named bin, hydrant, motorbike, tree, signPost and
    /// trafficSignal, so these prefabs must carry exactly those names.
    /// </summary>
    public GameObject[] enviromentObjects;
    /// <summary>
    /// Same percentage scheme as the building priorities, deciding which of the three object
    /// templates a piece gets.
    /// </summary>
    public float[] priorityPerCentSystemEnviroment;
    

    /// <summary>
    /// Values stored in the 12-slot templates; positionOfObjects also uses them to choose the
    /// height of each object.
    /// </summary>
    public enum enviromentStuff
    {
        none, bin, hydrant, motorbike, tree, signPost, trafficSignal
    }

    //prescripted arrays
    public List<ushort[]> preScriptedPieces = new List<ushort[]>();
    /// <summary>
    /// setPrescriptedPieces maps these to codes 1 to 6 (straight 1, leftCorner 2, rightCorner 3,
    /// junction 4, offsetStart 5, offsetEnd 6), and joining_pieces branches on those same numbers.
    /// </summary>
    private enum pieces
    {
        straight, leftCorner, rightCorner, offsetStart, offsetEnd, junction
    }

    //side of a junction a piece belongs to
    private enum isJunction
    {
        /// <summary>
        /// Chooses which list set receives a piece's buildings and objects: none is the main road,
        /// left and right are the provisional junction branches.
        /// </summary>
        left, right, none
    }

    /// <summary>
    /// Counted per type while the scripted list is built; create_GameObject_Pool uses the corner,
    /// junction and offset counts to raise the per-prefab pool size when the script needs more
    /// pieces of one kind than the default.
    /// </summary>
    private short contStraight;
    private short  contCornerLeft;
    private short  contCornerRight;
    private short  contJunction;
    private short  contOffsetStart;
    private short  contOffsetEnd;

    //info for the actual piece
    uint numberOfPiece;
    /// <summary>
    /// World position of the last main piece placed; nextPosition steps forward from it, and
    /// resolveJunction moves it to the end of the chosen branch.
    /// </summary>
    Vector3 lastRoadPosition;
    /// <summary>
    /// Rotation given to the next piece by addNode. joining_pieces recomputes it from
    /// next_piece_direction only after a piece has been placed, so each piece is oriented by the
    /// heading it is entered from.
    /// </summary>
    private Quaternion vectorDirection = Quaternion.identity;
    /// <summary>
    /// Net corner count, kept between -2 and 2. Left corners push it down, right corners push it
    /// up, and joining_pieces only adds pieces while it is -1, 0 or 1.
    /// </summary>
    sbyte orientationTurns;
    /// <summary>
    /// Set after a corner or a junction so that the next piece can't be another corner or junction;
    /// a straight or offset piece clears it.
    /// </summary>
    bool curveSeparation = false;

    /// <summary>
    /// The order front, right, back, left matters: rotateDirection adds 1 for a right turn and
    /// subtracts 1 for a left turn, wrapping at the ends.
    /// </summary>
    enum direction
    {
        front, right, back, left
    }

    //this variable stores the previous and current pieces oriented
    //direction. It is useful to allow the merge system better performance and  for allow
    // the object pool system to better place the buildings.
    direction next_piece_direction = direction.front;
    /// <summary>
    /// When it equals next_piece_direction, nextPosition uses straight spacing; when it differs, it
    /// uses corner spacing.
    /// </summary>
    direction previous_piece_direction = direction.front;

    /// <summary>
    /// True while two provisional branches exist; Update then calls junctionController every frame
    /// until resolveJunction clears it.
    /// </summary>
    bool junction = false;
    /// <summary>
    /// Heading of the main road through the junction; used for the pass-through distance test and
    /// to derive the new heading when a branch is chosen.
    /// </summary>
    direction junctionDirection;

    //offset variables
    // this var stores if the previous piece is an offsetPiece. After rotating a piece by
    // curve system this var alow the next piece to have correct placement. Effects like notsuch middle line
    //or overlap in  motorced roads or pedestrian paths are not wanted.
    //valid values: -1, 0 , 1
    short offSet = 0; 
    /// <summary>
    /// Plays the role of offSet for junction branch pieces: it is decremented or incremented after
    /// an offset piece, applied as a 10-unit shift by the next provisional_Side call, and then
    /// reset.
    /// </summary>
    short provisionalOffset =0;


    /// <summary>
    /// Three templates of 12 slots each; enviroment_objectsPrioritySystem returns 0, 1 or 2 as the
    /// index, and slot i is turned into a position by positionOfObjects.
    /// </summary>
    public List<List<enviromentStuff>> templatesOfObjects = new List<List<enviromentStuff>>();

    //this variable controlls the maximun number of gameobject pieces can be stored in the scene.
    private short maxNumberPiecesStored = 15;
    #region Object_Pool
    //NEW: GENERAL POOLING SYSTEM
    public List<GameObject> go_Pool = new List<GameObject>();
    #endregion


    #region Mesh_Merge_Spawner
    /// <summary>
    /// Merges the road meshes of the main queue.
    /// </summary>
    private MeshMergerSpawn meshMergerSpawn;
    /// <summary>
    /// Merges the road meshes of both junction branches together; it is emptied when the junction
    /// resolves.
    /// </summary>
    private MeshMergerSpawn meshMergerSpawnProvisional;

    /// <summary>
    /// Merges the buildings of the main queue, limited to the first 10 pieces when
    /// mergeAllBuildings is false.
    /// </summary>
    private MeshMergerSpawn meshMergerSpawnBuildings;
    /// <summary>
    /// Building mergers for the left and right junction branches, limited to the first 5 pieces
    /// when mergeAllBuildings is false.
    /// </summary>
    private MeshMergerSpawn meshMergerSpawnProvisionalBuildingsLeft;
    private MeshMergerSpawn meshMergerSpawnProvisionalBuildingsRight;

    /// <summary>
    /// Merges the street objects of the main queue.
    /// </summary>
    private MeshMergerSpawn meshMergerSpawnEnviromentObjects;

    /// <summary>
    /// Set after the one-off merge that Update or a blocked joining_pieces call does; the
    /// orientation methods clear it when the count leaves -2 or 2, so that merge runs again.
    /// </summary>
    private bool merged = false;
    #endregion Mesh_Merge_Spawner

    //Pool Section. In this section are the necessary lists that store game objects to be recicled when the game
    //creates new scene objects.
    #region Pool_System
    


    //lists that stores the road pieces
    public List<GameObject> queue = new List<GameObject>();
    //
    //lists that stores the buildings. 
    //lvl 1: each list represents the "linking" from the actual road piece to the last road piece added. 
    //for every road piece its created a list of gameobjects for pool.
    //lvl 2: each list  represents the left side of the actual road piece and the right side.
    //therefore, every road piece has two lists.
    public List<List<GameObject>> buildingsQueueLeft1 = new List<List<GameObject>>();
    /// <summary>
    /// Right-side counterpart of buildingsQueueLeft1, one entry per main piece; removeLastBuildings
    /// trims both once they hold more than maxNumberPiecesStored entries.
    /// </summary>
    public List<List<GameObject>> buildingsQueueRight1 = new List<List<GameObject>>();

    //see the explanation of the variable above. This list is for the enviroment objects, not for buildings.
    public List<List<GameObject>> enviromentStuffQueue = new List<List<GameObject>>();

    //Junction variables
    //
    public List<GameObject> junctionRight_provisionalQueue = new List<GameObject>();
    /// <summary>
    /// Branch road pieces built by junctionProvisional; junctionController reads the piece at index
    /// 2 of each branch, and resolveJunction either promotes a branch to the main queue or returns
    /// it to the pool.
    /// </summary>
    public List<GameObject> junctionLeft_provisionalQueue = new List<GameObject>();
    /// <summary>
    /// Stays at this off-road value until a junction is placed, and resolveJunction sets a far-off
    /// value again after a turn.
    /// </summary>
    Vector3 junctionPosition = new Vector3(-100, -100, -100);

    //lists that stores buildings on a junction and its provisional path
    public List<List<GameObject>> buildingsQueueLeft_ProvisionalLeftRoad = new List<List<GameObject>>();
    /// <summary>
    /// Building lists for the pieces of each branch, kept apart from the main lists until the
    /// junction resolves; the chosen branch's lists are copied into the main ones and the rest go
    /// back to the pool.
    /// </summary>
    public List<List<GameObject>> buildingsQueueRight_ProvisionalLeftRoad = new List<List<GameObject>>();
    public List<List<GameObject>> buildingsQueueLeft_ProvisionalRightRoad = new List<List<GameObject>>();
    public List<List<GameObject>> buildingsQueueRight_ProvisionalRightRoad = new List<List<GameObject>>();

    //
    public List<List<GameObject>> enviromentStuffQueueLeft_ProvisionalRoad = new List<List<GameObject>>();
    /// <summary>
    /// Street-object lists per branch, handled the same way as the branch building lists.
    /// </summary>
    public List<List<GameObject>> enviromentStuffQueueRight_ProvisionalRoad = new List<List<GameObject>>();
    #endregion
    ////////////////////////

    //start method called by unity, is used to build the scene and containers.
    void  Start () {
        // Unity runs Start before the first Update, so the pool, the templates and the first piece
        // at the origin exist before joining_pieces adds anything.
        print("terrainDynamicGenerator Class Working");
        /////
        if(mergeEnable)
        {
            //joining spawn_mesh and spawn_mesh_provisional to code.
            GameObject go_spawn_mesh_Aux = GameObject.Find("spawn_mesh");
            GameObject go_spawn_mesh_provisional_Aux = GameObject.Find("spawn_mesh_provisional");
            // The building and object mergers are looked up only when both base spawn objects are
            // present; otherwise only the log message below runs.
            if (go_spawn_mesh_Aux != null && go_spawn_mesh_provisional_Aux != null)
            {
                meshMergerSpawn = GameObject.Find("spawn_mesh").GetComponent<MeshMergerSpawn>();
                meshMergerSpawnProvisional = GameObject.Find("spawn_mesh_provisional").GetComponent<MeshMergerSpawn>();

                if (useBuildings)
                {
                    meshMergerSpawnBuildings = GameObject.Find("spawn_mesh_buildings").GetComponent<MeshMergerSpawn>();
                meshMergerSpawnProvisionalBuildingsLeft = GameObject.Find("spawn_mesh_provisional_left_buildings").GetComponent<MeshMergerSpawn>();
                meshMergerSpawnProvisionalBuildingsRight = GameObject.Find("spawn_mesh_provisional_right_buildings").GetComponent<MeshMergerSpawn>();
                }

                if(useEnviromentObjects)
                {
                    meshMergerSpawnEnviromentObjects = GameObject.Find("spawn_mesh_streetStuff").GetComponent<MeshMergerSpawn>();
                }
                
            }
            else
            {
                Debug.Log("Legacy issue, one of the spawn objects was not found in the scene");
            }
            
        }
        ///
        //create the container of the holders.
        //this is one of the most important functions of the class.
        create_preScriptedArray();

        // Must run after create_preScriptedArray, because the pool sizes for corners, junctions
        // and offsets read the counters it fills.
        create_GameObject_Pool();

        
        if(useEnviromentObjects)
        {
            // The templates must exist before the fillWithObjects call below for the first piece.
            initTemplatesOfObjects();
        }
        
        //set the variables that store the direction of the pieces.
        lastRoadPosition = Vector3.zero;

        //the first piece is set by default as a straight piece with the number 1.
        GameObject aux =  findOnPool("Road_Straight1(Clone)", queue);
        // findOnPool has already activated this straight and appended it to queue; this relies on
        // a clone named Road_Straight1(Clone) being in the pool, which holds when terrainPrefabs
        // contains a prefab of that name.
        aux.transform.FindChild("Trigger").gameObject.SetActive(false);
        //create buildings
        generate_buildings(aux, pieces.straight, isJunction.none);
        

        //create object ornaments
        if(useEnviromentObjects)
        {
            // Returns 0, 1 or 2, used directly as the template index.
            sbyte rndNObjectsEnviroment = enviroment_objectsPrioritySystem();
            fillWithObjects(aux.transform, rndNObjectsEnviroment, pieces.straight);
        }
        
        //add node to the gameobject container
        addNode(aux);

        // With both headings set to front, the first nextPosition call treats the next piece as a
        // straight continuation and places it 60 units along z from the origin.
        next_piece_direction = direction.front;
        

        //we need to set the field "previous_piece_direction" with the same actual direction tag
        previous_piece_direction = direction.front;

    }//start method

    /// <summary>
    /// Runs the junction check before adding pieces, then adds one piece per frame until the main
    /// queue holds maxNumberPiecesStored. After that it merges once; later growth comes from
    /// joining_pieces(true) calls, which place a piece and let removeNode retire the oldest.
    /// </summary>
    void Update()
    {
        //check junction controller.
        if(junction)
        {
            junctionController();
        }
        /////
        if (queue.Count < maxNumberPiecesStored)
        {
            // From here joining_pieces never takes its trigger path, so at -2 or 2 it only merges
            // or does nothing.
            joining_pieces(false);
        }
        else
        if (mergeEnable && !merged)
        {
            // Runs once the queue is full and nothing has been merged since the last reset of
            // merged.
            meshMergerSpawn.clearList();
            meshMergerSpawn.mergeListWithChilds(queue);
            if(useBuildings)
            {
                meshMergerSpawnBuildings.clearList();
                // The Count check keeps GetRange(0, 10) from being reached with fewer than 10
                // pieces; otherwise only the 10 oldest pieces have their buildings merged.
                if(mergeAllBuildings || queue.Count < 10)
                {
                    meshMergerSpawnBuildings.mergeListWithBuildings(queue); 
                }
                else
                {
                    meshMergerSpawnBuildings.mergeListWithBuildings(queue.GetRange(0, 10)); 
                }
                                                                
            }
            
            if(useEnviromentObjects)
            {
                meshMergerSpawnEnviromentObjects.clearList();
                meshMergerSpawnEnviromentObjects.mergeListWithEnviromentObjects(queue);
            }
            
            // Stops this full merge from repeating every frame while the queue stays full.
            merged=true;
        }
    }

    ///////////////////////////////////////////////////////////////

    //function to load the array that holds preScripted pieces to be loaded
    void create_preScriptedArray()
    {
        // Piece numbers must rise by one from 1, because getNextPrescriptedPiece only compares the
        // head entry with numberOfPiece. This list holds 23 straights, 7 left corners, 6 right
        // corners, 1 junction, 1 offset start and 11 offset ends.
        setPrescriptedPieces(1, pieces.rightCorner);
        setPrescriptedPieces(2, pieces.straight);
        setPrescriptedPieces(3, pieces.offsetStart);
        setPrescriptedPieces(4, pieces.junction);
        setPrescriptedPieces(5, pieces.offsetEnd);
        setPrescriptedPieces(6, pieces.rightCorner);
        setPrescriptedPieces(7, pieces.offsetEnd);
        setPrescriptedPieces(8, pieces.rightCorner);
        setPrescriptedPieces(9, pieces.straight);
        setPrescriptedPieces(10, pieces.straight);
        setPrescriptedPieces(11, pieces.offsetEnd);
        setPrescriptedPieces(12, pieces.straight);
        setPrescriptedPieces(13, pieces.offsetEnd);
        setPrescriptedPieces(14, pieces.straight);
        setPrescriptedPieces(15, pieces.rightCorner);
        setPrescriptedPieces(16, pieces.straight);
        setPrescriptedPieces(17, pieces.leftCorner);
        setPrescriptedPieces(18, pieces.straight);
        setPrescriptedPieces(19, pieces.straight);
        setPrescriptedPieces(20, pieces.offsetEnd);
        setPrescriptedPieces(21, pieces.straight);
        setPrescriptedPieces(22, pieces.straight);
        setPrescriptedPieces(23, pieces.leftCorner);
        setPrescriptedPieces(24, pieces.straight);
        setPrescriptedPieces(25, pieces.offsetEnd);
        setPrescriptedPieces(26, pieces.straight);
        setPrescriptedPieces(27, pieces.rightCorner);
        setPrescriptedPieces(28, pieces.offsetEnd);
        setPrescriptedPieces(29, pieces.straight);
        setPrescriptedPieces(30, pieces.leftCorner);
        setPrescriptedPieces(31, pieces.straight);
        setPrescriptedPieces(32, pieces.offsetEnd);
        setPrescriptedPieces(33, pieces.straight);
        setPrescriptedPieces(34, pieces.leftCorner);
        setPrescriptedPieces(35, pieces.straight);
        setPrescriptedPieces(36, pieces.straight);
        setPrescriptedPieces(37, pieces.rightCorner);
        setPrescriptedPieces(38, pieces.offsetEnd);
        setPrescriptedPieces(39, pieces.straight);
        setPrescriptedPieces(40, pieces.leftCorner);
        setPrescriptedPieces(41, pieces.straight);
        setPrescriptedPieces(42, pieces.straight);
        setPrescriptedPieces(43, pieces.offsetEnd);
        setPrescriptedPieces(44, pieces.leftCorner);
        setPrescriptedPieces(45, pieces.straight);
        setPrescriptedPieces(46, pieces.offsetEnd);
        setPrescriptedPieces(47, pieces.straight);
        setPrescriptedPieces(48, pieces.leftCorner);
        setPrescriptedPieces(49, pieces.straight);

    }

    //add pieces for prescripted, 
    void setPrescriptedPieces(ushort pieceNum, pieces type)
    {
        // The codes set here are the same numbers joining_pieces tests, and the default code 0 is
        // also treated as a straight there.
        ushort pieceCode;
        switch (type)
        {
            case pieces.straight:
                contStraight++;                
                pieceCode = 1;
                break;
            case pieces.leftCorner:
                contCornerLeft++;
                pieceCode = 2;
                break;
            case pieces.rightCorner:
                contCornerRight++;
                pieceCode = 3;
                break;
            case pieces.junction:
                contJunction++;
                pieceCode = 4;
                break;
            case pieces.offsetStart:
                contOffsetStart++;
                pieceCode = 5;
                break;
            case pieces.offsetEnd:
                contOffsetEnd++;
                pieceCode = 6;
                break;
            default:
                contStraight++;
                pieceCode = 0;
                break;
        }
        // Each entry is {piece number, piece code}, appended in call order.
        ushort[] tempArray = new ushort[2];
        tempArray[0] = pieceNum;
        tempArray[1] = pieceCode;
        preScriptedPieces.Add(tempArray);
    }

    //returns the next prescripted piece
    short getNextPrescriptedPiece()
    {
        // Returns -1 when the list is empty or the head entry is meant for a later piece; the head
        // is removed only when it is used.
        if(preScriptedPieces.Count>0)
        {
            // Example: after Start, numberOfPiece is 1, so the first joining_pieces call uses
            // entry 1 (right corner), and addNode then moves the counter on to 2 for entry 2.
            if(numberOfPiece == preScriptedPieces[0][0])
            {
                short r = ((short)preScriptedPieces[0][1]);
                preScriptedPieces.RemoveAt(0);
                return r;
            }           
            
        }

        return -1;
    }//getNext


    /////////////////////////////////////////////////

    public void joining_pieces(bool callFromTrigger)
    {
        // Pieces are placed only while the net turn count is -1, 0 or 1. At -2 or 2, the first
        // call merges if needed, and later trigger calls only retire the oldest piece.
        if (orientationTurns > -2 && orientationTurns < 2)
        {
            // The position is worked out before the piece type is chosen, from the headings and
            // the offSet left by the previous piece; nextPosition also resets offSet.
            lastRoadPosition = nextPosition();

            
            //look if current piece is from a prescripted list
            short prescriptedNext = getNextPrescriptedPiece();
            // Without a scripted entry, round(Random.value * 6) gives 0 and 6 with 1/12 chance
            // each and 1 to 5 with 1/6 each, so a straight (0 or 1) comes up 1/4 of the time.
            if (prescriptedNext == -1)
            {
                //fast solution
                prescriptedNext = (short)Mathf.Round(Random.value * 6);             
            }
            

            
                //straight piece
                if (prescriptedNext <= 1)
                {
                    
                    
                    // addStraightRoad positions the piece and keeps previous_piece_direction equal
                    // to the current heading.
                    addStraightRoad();

                    if (curveSeparation)
                    {
                        curveSeparation = false;
                    }
                }
                //left corner, can't be intruduced after a turn
                else
                if (prescriptedNext == 2 && curveSeparation == false)
                {
                    //random number
                    byte rndN;
                //pre-intantiate the gameobjecct so we can use it for editing.
                GameObject aux = null;

                //get one object by pool. All the corners have an equal posibility to be choosen.       
                rndN = (byte)Mathf.Round(Random.value * (terrainLeftCornersPrefabs.Length - 1));

                    //continue doing the process as nomal
                    rndN++;
                /////////////

                aux = findOnPool("Road_LeftCorner" + rndN + "(Clone)", queue);
                //if somehow the number is wrong, add straights and return.
                if (aux == null)
                    {
                        // When no inactive clone with that name is left, a straight is placed
                        // instead, and returning here skips the rotation update and the merges
                        // below.
                        addStraightRoad();
                        return;
                    }

                    //create buildings
                    generate_buildings(aux, pieces.leftCorner, isJunction.none);

                    //create object ornaments
                    if (useEnviromentObjects)
                    {
                        // Every branch gives its piece buildings before the object ornaments and
                        // before addNode, so the building and object queues get their entries in
                        // the same order as the road queue.
                        sbyte rndNObjectsEnviroment = enviroment_objectsPrioritySystem();
                        fillWithObjects(aux.transform, rndNObjectsEnviroment, pieces.leftCorner);
                    }
                    //add node to the gameobject container
                    addNode(aux);
                    //revert previous orientation turn if was to the left or reset it to any direction
                    if (orientationTurns == -1)
                    {
                        // Two left corners in a row reach -2, which stops joining_pieces from
                        // adding pieces; from any other value the count restarts at -1.
                        orientationTurns--;
                    }
                    else
                    {
                        orientationTurns = -1;
                    }
                    // Blocks another corner or junction on the next step.
                    curveSeparation = true;

                    //set the next piecece direction as is rotated
                    rotateDirection(true);              
                    // Calls NewRoadAdded on components of this GameObject if one exists;
                    // DontRequireReceiver means no error is raised when none does.
                    SendMessage("NewRoadAdded", aux, SendMessageOptions.DontRequireReceiver);

                }
                else
                //right corner, same as left corner adding or restarting one turn, moving the direction
                //to opposite side and restricting this attemp to left or straight.
                if (prescriptedNext == 3 && curveSeparation == false)
                {
                    byte rndN;
                    GameObject aux = null;
                    // The index runs from 1 to Length, and rounding halves the odds of the end
                    // values: with 3 prefabs, 1 and 3 each come up 1/4 of the time and 2 comes up
                    // 1/2.
                    rndN = (byte)Mathf.Round(Random.value * (terrainRightCornersPrefabs.Length - 1));                    
                    rndN++;
                    aux = findOnPool("Road_RightCorner" + rndN + "(Clone)", queue);
                    if (aux == null)
                    {
                        addStraightRoad();
                        return;
                    }
                    //create buildings
                    generate_buildings(aux, pieces.rightCorner, isJunction.none);

                    //create object ornaments
                    if (useEnviromentObjects)
                    {
                        sbyte rndNObjectsEnviroment = enviroment_objectsPrioritySystem();
                        fillWithObjects(aux.transform, rndNObjectsEnviroment, pieces.rightCorner);
                    }
                    addNode(aux);

                    // Mirrors the left corner: two right corners in a row reach 2 and stop
                    // placement, and any other value restarts at 1.
                    if (orientationTurns == 1)
                    {
                        orientationTurns++;
                    }
                    else
                    {
                        orientationTurns = 1;
                    }


                    curveSeparation = true;
                    // The old heading becomes previous_piece_direction, so the next nextPosition
                    // call uses corner spacing.
                    rotateDirection(false);
                    SendMessage("NewRoadAdded", aux, SendMessageOptions.DontRequireReceiver);
                }
                else
                //junction
                if (prescriptedNext == 4 && curveSeparation == false)
                {
                    byte rndN;
                    GameObject aux = null;
                    // The junction index is drawn from terrainJunctionPrefabs.Length. A null
                    // lookup falls back to a straight.
                    rndN = (byte)Mathf.Round(Random.value * (terrainJunctionPrefabs.Length - 1));                    
                    rndN++;
                    aux = findOnPool("Road_Junction" + rndN + "(Clone)", queue);
                    if (aux == null)
                    {
                        addStraightRoad();
                        return;
                    }
                    //create buildings
                    generate_buildings(aux, pieces.junction, isJunction.none);

                    //create object ornaments
                    if (useEnviromentObjects)
                    {
                        sbyte rndNObjectsEnviroment = enviroment_objectsPrioritySystem();
                        fillWithObjects(aux.transform, rndNObjectsEnviroment, pieces.junction);
                    }
                    addNode(aux);
                    // A junction also blocks a corner or junction on the following step.
                    curveSeparation = true;
                    // The main road keeps its heading through the junction, so the next piece is
                    // spaced as a straight continuation.
                    previous_piece_direction = next_piece_direction;

                    //variables for junction
                    junctionProvisional();
                    SendMessage("NewRoadAdded", aux, SendMessageOptions.DontRequireReceiver);

                }
                else
                //offset start
                if (prescriptedNext == 5)
                {
                    // The index range comes from terrainOffsetStartPrefabs.Length. A null lookup
                    // falls back to a straight.
                    byte rndN = (byte)Mathf.Round(Random.value * (terrainOffsetStartPrefabs.Length - 1));
                    // Same index scheme as the corners, from 1 to the array length.
                    rndN++;
                    GameObject aux = findOnPool("Road_OffsetStart" + rndN + "(Clone)", queue);

                    if (aux == null)
                    {
                        addStraightRoad();
                        return;
                    }
                    //create buildings
                    generate_buildings(aux, pieces.offsetStart, isJunction.none);

                    //create object ornaments
                    if (useEnviromentObjects)
                    {
                        sbyte rndNObjectsEnviroment = enviroment_objectsPrioritySystem();
                        fillWithObjects(aux.transform, rndNObjectsEnviroment, pieces.offsetStart);
                    }
                    addNode(aux);

					previous_piece_direction = next_piece_direction;
                    // nextPosition applies this on the next piece: with heading front, x shifts by
                    // -10, then offSet returns to 0.
                    offSet = -1;
                    if (curveSeparation)
                    {
                        curveSeparation = false;
                    }
                    SendMessage("NewRoadAdded", aux, SendMessageOptions.DontRequireReceiver);

                }
                else
                //offset ends
                if (prescriptedNext == 6)
                {
                    byte rndN = (byte)Mathf.Round(Random.value * (terrainOffsetEndsPrefabs.Length - 1));
                    rndN++;
                    GameObject aux = findOnPool("Road_OffsetEnd" + rndN + "(Clone)", queue);
                    if (aux == null)
                    {
                        addStraightRoad();
                        return;
                    }
                    //create buildings
                    generate_buildings(aux, pieces.offsetEnd, isJunction.none);

                    //create object ornaments
                    if (useEnviromentObjects)
                    {
                        sbyte rndNObjectsEnviroment = enviroment_objectsPrioritySystem();
                        fillWithObjects(aux.transform, rndNObjectsEnviroment, pieces.offsetEnd);
                    }
                    addNode(aux);

					previous_piece_direction = next_piece_direction;
                    // Shifts the next piece 10 units the other way, e.g. x += 10 when heading
                    // front.
                    offSet = 1;
                    if (curveSeparation)
                    {
                        curveSeparation = false;
                    }
                    SendMessage("NewRoadAdded", aux, SendMessageOptions.DontRequireReceiver);

                }
                else//error or when curveseparation is active
                {
                    // Covers codes 2 to 4 while curveSeparation is set, so a scripted corner or
                    // junction that comes right after a corner or junction becomes a straight and
                    // its entry is used up.
                    addStraightRoad();

                    if (curveSeparation)
                    {
                        curveSeparation = false;
                    }
                }

                //reset rotation of the next point.
            vectorDirection = quaternion_direction(next_piece_direction); 

            //rebuild the spawn objects after new addNode
            if(mergeEnable)
            { 
                // All merges are rebuilt from scratch after every placed piece.
                meshMergerSpawn.clearList();
                meshMergerSpawn.mergeListWithChilds(queue);
                if(useBuildings)
                {
                    meshMergerSpawnBuildings.clearList();
                // Same 10-piece limit on building merges as in Update.
                if(mergeAllBuildings || queue.Count < 10)
                    {
                        meshMergerSpawnBuildings.mergeListWithBuildings(queue); 
                    }
                else
                    {
                        meshMergerSpawnBuildings.mergeListWithBuildings(queue.GetRange(0, 10)); 
                    }
                                                                
                }
            
                if(useEnviromentObjects)
                {
                    meshMergerSpawnEnviromentObjects.clearList();
                    meshMergerSpawnEnviromentObjects.mergeListWithEnviromentObjects(queue);
                }
            
            }   
        }//function when turns are in (-1;1) respect the y axis on the scene
        else if (merged == false && mergeEnable)
        {
            //the last piece is not merged yet.
            meshMergerSpawn.clearList();
            // The first call while blocked at -2 or 2 merges the current state once.
            meshMergerSpawn.mergeListWithChilds(queue);
            if(useBuildings)
            {
                meshMergerSpawnBuildings.clearList();
                if(mergeAllBuildings || queue.Count < 10)
                {
                    meshMergerSpawnBuildings.mergeListWithBuildings(queue); 
                }
                else
                {
                    meshMergerSpawnBuildings.mergeListWithBuildings(queue.GetRange(0, 10)); 
                }                
            }


            if(useEnviromentObjects)
            {
                meshMergerSpawnEnviromentObjects.clearList();
                meshMergerSpawnEnviromentObjects.mergeListWithEnviromentObjects(queue);
            }
            // merged stays true until increaseOrientationTurn or dicreaseOrientationTurn moves the
            // count away from -2 or 2.
            merged = true;
        }
        else if (callFromTrigger==true)
        {
            // Trigger calls while blocked retire the oldest piece and its buildings without adding
            // a new one.
            poolImmerser();
        }


        
    }

    /// <summary>
    /// Places a random straight at lastRoadPosition with the current vectorDirection, and appends
    /// its buildings and objects to the main lists.
    /// </summary>
    void addStraightRoad()
    {
        //create object
        byte rndN = (byte)Mathf.Round(Random.value * (terrainPrefabs.Length - 1));
        //continue doing the process as nomal
        rndN++;

        // This lookup has no fallback; it relies on the pool holding maxNumberPiecesStored * 5
        // clones of each straight prefab.
        GameObject aux = findOnPool("Road_Straight" + rndN + "(Clone)", queue);        

        //create buildings
        generate_buildings(aux, pieces.straight, isJunction.none);

        //create object ornaments
        if(useEnviromentObjects)
        {
            sbyte rndNObjectsEnviroment = enviroment_objectsPrioritySystem();
            fillWithObjects(aux.transform, rndNObjectsEnviroment, pieces.straight);
        }
        
        addNode(aux);

        //used to set the vairable that stores the previous oriented direction.
        previous_piece_direction = next_piece_direction;

        SendMessage("NewRoadAdded", aux, SendMessageOptions.DontRequireReceiver);
    }


    /*
    BUILDINGS Section 
    */

    void generate_buildings(GameObject parent, pieces type, isJunction j)
    {
        // Fills list l with six slots (three for the left side, then three for the right, with
        // nulls where a layout leaves a slot empty) or with a single bridge. addBuildings or
        // setBridge then places them and records l in the list set chosen by j.
        if (useBuildings == true)
        {
            GameObject aux = null;
            // findOnPool appends each building it takes to l, and addBuildings reads the slots by
            // index, so the order of the getBuilding calls sets where each building goes.
            List<GameObject> l = new List<GameObject>();

            //pre-freeponding if list is not empty

            freeChildsWithTag(parent.transform, "building");


            sbyte rndBridge = -1;
            //prescripted pieces always have buildings. A random number is only called for bridges.
            if (type == pieces.straight)
            {
                // Only straights roll 0..10, and only 10 (about 1 in 20) selects a bridge. Every
                // other piece type keeps rndBridge at -1 and always gets buildings.
                rndBridge = (sbyte)Mathf.Round(Random.value * 10);
            }
            
            // Only a straight's roll of exactly 10 passes; the -1 kept by every other type never
            // does.
            if (rndBridge > 9)
            {
                //bridge selected
                rndBridge = (sbyte)Mathf.Round(Random.value * (bridgesPrefabs.Length - 1));
                rndBridge++;
                aux = findOnPool("BridgePrefab" + rndBridge + "(Clone)", l);


                // A bridge is placed alone and the method returns, so that piece gets no
                // buildings.
                if (aux != null)
                {
                    setBridge(aux, l, parent, j);
                    return;
                }
                else
                {
                    //fast reset if a bridge was not found
                    if (l.Count > 0)
                    {
                        // Clearing keeps the building slots that follow starting at index 0 of l.
                        emptyList(l);
                    }


                }


            }

            //buildings selected
            int[] numOfBuildings= new int[2];
             
            
            //add 6 buildings
            sbyte auxBuildingSystem = -1;
            // Straights choose a layout per side: buildings_SizesPrioritySystem(1) returns 1, 2 or
            // 3, and each layout fills exactly three slots. Other types take six size-1 buildings
            // and leave numOfBuildings at {0, 0}, which only the straight branch of addBuildings
            // reads.
            if(type == pieces.straight)
            {
                    
                for (byte i = 0; i < 2; i++)
                {
                    auxBuildingSystem = buildings_SizesPrioritySystem(1);
                    numOfBuildings[i] = auxBuildingSystem;
                    buildings_DistributionOfDifferentSizes(ref l, auxBuildingSystem);                
                }
            }
            else
            {
                //get 6 buildings of size 1
                getBuilding(ref l, 1);
                getBuilding(ref l, 1);
                getBuilding(ref l, 1);
                getBuilding(ref l, 1);
                getBuilding(ref l, 1);
                getBuilding(ref l, 1);
                 

            }            



            // numOfBuildings tells addBuildings which of the three layouts each side of a straight
            // used.
            addBuildings(type, parent, l, numOfBuildings, j);

        }//done if use of buildings/o not booleand

    }//function generateBuildings

    //distribution of the different sizes of buildings
    void buildings_DistributionOfDifferentSizes(ref List<GameObject>l, int numOfBuildings)
    {
        // Each case adds exactly three entries, padding with null, so side 0 ends up in l[0..2]
        // and side 1 in l[3..5]. Example: code 2 gives a size-2 building, a size-1 building and
        // one empty slot.
        switch (numOfBuildings)
        {
            case 1://size3b
                getBuilding(ref l, 3);
                l.Add(null);
                l.Add(null);
                break;
            case 2://size2b_size1b
                getBuilding(ref l, 2);
                getBuilding(ref l, 1);
                l.Add(null);
                break;
            case 3://size1_1
                getBuilding(ref l, 1);
                getBuilding(ref l, 1);
                getBuilding(ref l, 1);
                break;
        }
    }//distribution

    //function to fast add buildings from pools.
    void getBuilding(ref List<GameObject> l, int size)
    {
        
        sbyte rndBuild;
        GameObject aux = null;
        // maxRange starts at the size-1 range, and any size other than 2 or 3 keeps it.
        int maxRange = buildingsPrefabsSize1.Length -1, auxCont=0;
		switch(size)
		{
			case 2:
                maxRange = buildingsPrefabsSize2.Length -1;
				break;
				
			case 3:
                maxRange = buildingsPrefabsSize3.Length -1;
				break;
				
			
		}
        // The counter is never reset, so after six random misses every further pass takes the
        // instantiate branch until a building is found.
        do{
            ++auxCont;
        if(auxCont < 7)
        {
            rndBuild = (sbyte)Mathf.Round(Random.value * maxRange);
            rndBuild++;
            aux = findOnPool("BuildingSize" + size + "-" + rndBuild + "(Clone)", l); 
        }
        else
        {
            if(instantiateMoreWhenBuildingNotFinded == false)
            {
                aux = getBuildingRecursively(ref l, 1);
            }
            // One clone of every prefab of this size has just been added, so the random name
            // picked next has an inactive clone when prefab names follow the numbering convention.
            if(aux==null) {print("NO BUILDINGS ON GAMEOBJECTPOOL. INTANTIATING SOME MORE...");            
                switch(size)
                {
                    case 1:
                        PoolingFunction(buildingsPrefabsSize1, 1);
                        break;
                    case 2:
                        PoolingFunction(buildingsPrefabsSize2, 1);
                        break;
                    case 3:
                        PoolingFunction(buildingsPrefabsSize3, 1);
                        break;
                }
                rndBuild = (sbyte)Mathf.Round(Random.value * maxRange);
                rndBuild++;
                aux = findOnPool("BuildingSize" + size + "-" + rndBuild + "(Clone)", l);
            }
            }
        }while(aux==null);

        
        
    }//geteBuilding

    //utility function to avoid errors if all sides has null buildings.
    GameObject getBuildingRecursively(ref List<GameObject> l, int size)
    {
        // Tries six random names of the given size, then moves up one size and tries again; after
        // size 3 misses it returns null. A building that is found has already been appended to l
        // by findOnPool.
        sbyte rndBuild;
        GameObject buildingGO =null;
        int maxRange = buildingsPrefabsSize1.Length -1;
        
        switch (size)
        {           
            case 2:
                maxRange = buildingsPrefabsSize2.Length -1;
                break;

            case 3:
                maxRange = buildingsPrefabsSize3.Length -1;
                break;

        }
        sbyte count =0;
        do
        {            
            ++count;
            // count runs 1 to 6 before the size escalates.
            if(count<7) 
            { 
                
                rndBuild = (sbyte)Mathf.Round(Random.value * maxRange);
                rndBuild++;
                buildingGO = findOnPool("BuildingSize" + size + "-" + rndBuild + "(Clone)", l);
            }
            else
            {
                if(size<3)
                return getBuildingRecursively(ref l, size+1);
                else
                {  
                    return null;
                }
            }
        }while(buildingGO == null);

        return buildingGO;
    }//building_right

   

    /// <summary>
    /// Places the six slots of l on parent at fixed local positions for each piece type, using
    /// rotation (270,270,0) on the left and (270,90,0) on the right. It then records l[0..2] as the
    /// left side and l[3..5] as the right side in the list set chosen by j.
    /// </summary>
    void addBuildings(pieces type, GameObject parent, List<GameObject> l, int [] nbuildings, isJunction j)
    {
        //set the buildings on the left for the land
        if(type == pieces.straight)
        {
            switch(nbuildings[0])
            {
                case 1:
                    // Left side of a straight at x = -23: a single size-3 building sits at z 9.5,
                    // and the three-building layout uses z 19, -19 and 0.
                    setBuilding(l[0], parent, new Vector3(270,270,0), new Vector3(-23,0,9.5f));
                    setBuildingToNone(l[1], parent);
                    setBuildingToNone(l[2], parent);
                break;

                case 2:
                    setBuilding(l[0], parent, new Vector3(270, 270,0), new Vector3(-23,0,9.5f));
                    setBuilding(l[1], parent, new Vector3(270, 270,0), new Vector3(-23,0,-19));
                    setBuildingToNone(l[2], parent);
                break;

                case 3:
                    setBuilding(l[0], parent, new Vector3(270, 270,0), new Vector3(-23,0,19));
                    setBuilding(l[1], parent, new Vector3(270, 270,0), new Vector3(-23,0,-19));
                    setBuilding(l[2], parent, new Vector3(270, 270,0), new Vector3(-23,0,0));                    
                break;
            }
        }
        else
        if(type == pieces.offsetStart)
        {
            // Offset pieces move their front left building sideways: offset start at x -33, offset
            // end at x -13, with the rear one staying at -23.
            setBuilding(l[0], parent, new Vector3(270, 270,0), new Vector3(-33,0,15));
                setBuilding(l[1], parent, new Vector3(270, 270,0), new Vector3(-23,0,-15));
            setBuildingToNone(l[2], parent);
        }
        else
            if(type == pieces.offsetEnd)
            {
                setBuilding(l[0], parent, new Vector3(270, 270,0), new Vector3(-13,0,15));
                    setBuilding(l[1], parent, new Vector3(270, 270,0), new Vector3(-23,0,-15));
                setBuildingToNone(l[2], parent);
            }
            else
                if(type == pieces.rightCorner)
                {
                    setBuilding(l[0], parent, new Vector3(270, 270,0), new Vector3(-23,0,-19));
                        setBuilding(l[1], parent, new Vector3(270, 270,0), new Vector3(-23,0,0));
                    setBuildingToNone(l[2], parent);
                }
                else
                    if(type == pieces.leftCorner)
                    {
                        setBuilding(l[0], parent, new Vector3(270, 270,0), new Vector3(-23,0,-15));
                        // On a left corner, l[1] and l[2] sit at z 33 with the right-side
                        // rotation, so they line the far edge of the corner.
                        setBuilding(l[1], parent, new Vector3(270, 90,0), new Vector3(13, 0, 33));
                        setBuilding(l[2], parent, new Vector3( 270, 90,0), new Vector3(-5, 0, 33));
                    }
   
   
        if(type == pieces.straight)
        {
            //buildings inverted. one more row for this side             

            switch(nbuildings[1])
            {
            case 1:
                setBuilding(l[3], parent, new Vector3(270, 90,0), new Vector3(23,0,0));
                setBuildingToNone(l[4], parent);
                setBuildingToNone(l[5], parent);
                break;
            
            
            case 2:
                setBuilding(l[3], parent, new Vector3(270, 90,0), new Vector3(23,0,9.5f));                
                setBuilding(l[4],parent, new Vector3(270, 90,0), new Vector3(23,0,-19));
                setBuildingToNone(l[5], parent);
            break;

            case 3:
                setBuilding(l[3], parent, new Vector3(270, 90, 0), new Vector3(23, 0, 19));
                setBuilding(l[4], parent, new Vector3(270, 90, 0), new Vector3(23, 0, -19));
                setBuilding(l[5], parent, new Vector3(270, 90, 0), new Vector3(23, 0, 0));
                break;
            }
        }
        else
        if(type == pieces.offsetStart)
        {
            setBuilding(l[3], parent, new Vector3(270, 90,0), new Vector3(13,0,15));
            setBuilding(l[4],parent, new Vector3(270, 90,0), new Vector3(23,0,-15));
            setBuildingToNone(l[5], parent);
        } 
        else
            if(type == pieces.offsetEnd)
            {
                setBuilding(l[3], parent, new Vector3(270, 90,0), new Vector3(33,0,15));
                setBuilding(l[4],parent, new Vector3(270, 90,0), new Vector3(23,0,-15));
                setBuildingToNone(l[5], parent);
            }
            else        
                if(type == pieces.rightCorner)
                {
                    setBuilding(l[3], parent, new Vector3(270, 90,0), new Vector3(23,0,-15));
                    setBuilding(l[4],parent, new Vector3(270, 90,0), new Vector3(-13,0,33));
                    setBuilding(l[5], parent, new Vector3(270, 90,0), new Vector3(5,0,33));
                }
                else
                if(type == pieces.leftCorner)
                {
                    setBuilding(l[3], parent, new Vector3(270, 90,0), new Vector3(23,0,-19));
                    setBuilding(l[4], parent, new Vector3(270, 90,0), new Vector3(23,0,0));
                    setBuildingToNone(l[5], parent);
                }

        // A junction matches neither chain above, so only this block places its buildings: four at
        // (±23, 0, ±23), all with the left-side rotation, with the last two slots parked.
        if (type == pieces.junction)
        {
            setBuilding(l[0], parent, new Vector3(270, 270, 0), new Vector3(-23,0, 23));              
            setBuilding(l[1], parent, new Vector3(270, 270, 0), new Vector3(-23, 0, -23));
            setBuilding(l[2], parent, new Vector3(270, 270, 0), new Vector3(23, 0, 23));                
            setBuilding(l[3], parent, new Vector3(270, 270, 0), new Vector3(23, 0, -23));                
            setBuildingToNone(l[4], parent);
            setBuildingToNone(l[5], parent);
        }

        // GetRange returns new lists, so these entries stay separate from l. Both sides always
        // take three entries, nulls included, so removeLastBuildings handles the same number of
        // slots per piece.
        if (j == isJunction.none)
        {
            buildingsQueueLeft1.Add(l.GetRange(0, 3));
            buildingsQueueRight1.Add(l.GetRange(3, 3));
        }
        else
        if (j == isJunction.left)
        {
            buildingsQueueLeft_ProvisionalLeftRoad.Add(l.GetRange(0, 3));
            buildingsQueueRight_ProvisionalLeftRoad.Add(l.GetRange(3, 3));
        }
        else
        if (j == isJunction.right)
        {
            buildingsQueueLeft_ProvisionalRightRoad.Add(l.GetRange(0, 3));
            buildingsQueueRight_ProvisionalRightRoad.Add(l.GetRange(3, 3));
        }

    }//addbuildings

    //function to optimize
    void setBuilding(GameObject go, GameObject parent, Vector3 rotation, Vector3 localPosition)
    {
        // A null slot only prints the parent's name and position; nothing is placed.
        if (go == null) { print("NULL BUILDING for "+ parent.name+" - "+ parent.transform.position); }
        else
        {
            go.transform.parent = parent.transform;
            // Adding Vector3.zero doesn't change the value; the building ends up exactly at
            // localPosition in the piece's space.
            go.transform.localPosition = Vector3.zero + localPosition;
            go.transform.localRotation = Quaternion.Euler(rotation);
        }
       
    }//setBuilding

    /// <summary>
    /// Unused slot buildings are parented to the piece but kept inactive. They stay in the recorded
    /// lists, so removeLastBuildings returns them to the pool along with the rest.
    /// </summary>
    void setBuildingToNone(GameObject go, GameObject parent)
    {
        if (go == null)
        {
            return;
        }
        go.transform.parent = parent.transform;
        // Inactive children are still found by freeChildsWithTag, so a reused piece releases these
        // too.
        go.SetActive(false);
    }

    /// <summary>
    /// The bridge sits at the piece's origin with no rotation of its own. l holds only the bridge,
    /// and that one-element list is recorded for both sides, so each side queue still gets exactly
    /// one entry per piece.
    /// </summary>
    void setBridge(GameObject aux, List<GameObject> l, GameObject parent, isJunction j)
    {
		setBuilding(aux, parent, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
        aux.transform.localRotation = Quaternion.identity;

        if (j == isJunction.none)
        {
            // When the piece is retired, the bridge is returned from both sides; sendToPoll
            // ignores the second return, so it enters the pool once.
            buildingsQueueLeft1.Add(l.GetRange(0, 1));
            buildingsQueueRight1.Add(l.GetRange(0, 1));
        }
        else
        if (j == isJunction.left)
        {
            buildingsQueueLeft_ProvisionalLeftRoad.Add(l.GetRange(0, 1));
            buildingsQueueRight_ProvisionalLeftRoad.Add(l.GetRange(0, 1));
        }
        else
        if (j == isJunction.right)
        {
            buildingsQueueLeft_ProvisionalRightRoad.Add(l.GetRange(0, 1));
            buildingsQueueRight_ProvisionalRightRoad.Add(l.GetRange(0, 1));
        }


    }//setBridge


    /// <summary>
    /// Called once for each retired road piece. Each main piece adds one entry per side before
    /// addNode, so the side queues reach maxNumberPiecesStored + 1 together with the road queue,
    /// and the oldest entry goes.
    /// </summary>
    void removeLastBuildings()
    {
        //remove the buildings from the current piece if 
        //numberofpiece > maxnumberpice on the scene.
        if (buildingsQueueLeft1.Count > maxNumberPiecesStored)
        {
            // Null slots are skipped; every real building is deactivated, detached, moved to
            // (-1000,-1000,-1000) and pooled.
            foreach (GameObject i in buildingsQueueLeft1[0])
            {
                if (i != null)
                {
                    i.SetActive(false);
                    i.transform.parent = null;
                    i.transform.position = new Vector3(-1000, -1000, -1000);

                    sendToPoll(i);
                }
            }
            buildingsQueueLeft1.RemoveAt(0);

        }

        // The right side is trimmed on its own count, which stays equal to the left count because
        // every piece adds to both.
        if (buildingsQueueRight1.Count > maxNumberPiecesStored)
        {
            foreach (GameObject i in buildingsQueueRight1[0])
            {
                if (i != null)
                {
                    i.SetActive(false);
                    i.transform.parent = null;
                    i.transform.position = new Vector3(-1000, -1000, -1000);

                    sendToPoll(i);
                }
            }
            buildingsQueueRight1.RemoveAt(0);
        }

        //remove object ornaments                
        removeLastObjects();
    }//remove_last_building_two_corrections


    /*
    ENVIROMENT OBJECTS
    */ 

    void initTemplatesOfObjects()
    {
        //lvl 0 list
        templatesOfObjects.Add(new List<enviromentStuff>());

        // Template 0: sign post in slot 1, bin in slot 3, hydrant in slot 7 and traffic signal in
        // slot 10. On a straight, the bin ends up at (-8, 2, 5) and the hydrant at (8, 0.5, -15).
        fillListWithNone(templatesOfObjects[templatesOfObjects.Count - 1]);
        templatesOfObjects[templatesOfObjects.Count - 1][1] = enviromentStuff.signPost;
        templatesOfObjects[templatesOfObjects.Count - 1][3] = enviromentStuff.bin;
        templatesOfObjects[templatesOfObjects.Count - 1][7] = enviromentStuff.hydrant;
        templatesOfObjects[templatesOfObjects.Count - 1][10] = enviromentStuff.trafficSignal;

        //lvl 1 list
        templatesOfObjects.Add(new List<enviromentStuff>());
        // Template 1 puts a tree in all twelve slots, six per side on a straight.
        fillListWithNone(templatesOfObjects[templatesOfObjects.Count - 1]);
        templatesOfObjects[templatesOfObjects.Count - 1][0] = enviromentStuff.tree;
        templatesOfObjects[templatesOfObjects.Count - 1][1] = enviromentStuff.tree;
        templatesOfObjects[templatesOfObjects.Count - 1][2] = enviromentStuff.tree;
        templatesOfObjects[templatesOfObjects.Count - 1][3] = enviromentStuff.tree;
        templatesOfObjects[templatesOfObjects.Count - 1][4] = enviromentStuff.tree;
        templatesOfObjects[templatesOfObjects.Count - 1][5] = enviromentStuff.tree;
        templatesOfObjects[templatesOfObjects.Count - 1][6] = enviromentStuff.tree;
        templatesOfObjects[templatesOfObjects.Count - 1][7] = enviromentStuff.tree;
        templatesOfObjects[templatesOfObjects.Count - 1][8] = enviromentStuff.tree;
        templatesOfObjects[templatesOfObjects.Count - 1][9] = enviromentStuff.tree;
        templatesOfObjects[templatesOfObjects.Count - 1][10] = enviromentStuff.tree;
        templatesOfObjects[templatesOfObjects.Count - 1][11] = enviromentStuff.tree;

        //lvl 2 list
        templatesOfObjects.Add(new List<enviromentStuff>());
        // Template 2 holds a motorbike in slot 2 and a sign post in slot 11.
        fillListWithNone(templatesOfObjects[templatesOfObjects.Count - 1]);
        templatesOfObjects[templatesOfObjects.Count - 1][2] = enviromentStuff.motorbike;
        templatesOfObjects[templatesOfObjects.Count - 1][11] = enviromentStuff.signPost;
    }//initenviromentobjects
    //fill array as non parsed 
    void fillListWithNone(List<enviromentStuff> l)   
    {
        // The indexed writes in initTemplatesOfObjects rely on exactly 12 slots being added here.
        for (int i = 0; i < 12; i++)
        {
            l.Add(enviromentStuff.none);
        }
    }

    //if no positions sent in the method, kin mode to straight
    void fillWithObjects(Transform parent, sbyte numTemplate, pieces p, isJunction j = isJunction.none)
    {
        // Walks the template's slots in order; a found object is appended to l by findOnPool, and
        // each none slot adds a null. l is then recorded in the queue chosen by j, to be pooled
        // later by removeLastObjects or by a junction resolution.
        GameObject aux = null;
        List<GameObject> l = new List<GameObject>();

        // numTemplate comes from enviroment_objectsPrioritySystem with its default minimum, so it
        // is 0, 1 or 2, within the three templates.
        for (int i = 0; i < templatesOfObjects[numTemplate].Count; i++)
        {
            switch (templatesOfObjects[numTemplate][i])
            {
                case enviromentStuff.bin:
                    aux = findOnPool("bin(Clone)", l);                    
                    // One clone of every environment prefab is made, not only bins, and the lookup
                    // is retried once.
                    if(aux == null && instantiateMoreWhenObjectNotFinded)
                    {
                        PoolingFunction(enviromentObjects, 1);
                        aux = findOnPool("bin(Clone)", l);
                    }
                    break;                    

                case enviromentStuff.hydrant:
                    aux = findOnPool("hydrant(Clone)", l);
                    if(aux == null && instantiateMoreWhenObjectNotFinded)
                    {
                        PoolingFunction(enviromentObjects, 1);
                        aux = findOnPool("hydrant(Clone)", l);
                    }
                    break;

                case enviromentStuff.motorbike:
                    aux = findOnPool("motorbike(Clone)", l);
                    if(aux == null && instantiateMoreWhenObjectNotFinded)
                    {
                        PoolingFunction(enviromentObjects, 1);
                        aux = findOnPool("motorbike(Clone)", l);
                    }
                    break;

                case enviromentStuff.tree:
                    aux = findOnPool("tree(Clone)", l);
                    if(aux == null && instantiateMoreWhenObjectNotFinded)
                    {
                        PoolingFunction(enviromentObjects, 1);
                        aux = findOnPool("tree(Clone)", l);
                    }
                    break;

                case enviromentStuff.signPost:
                    aux = findOnPool("signPost(Clone)", l);
                    if(aux == null && instantiateMoreWhenObjectNotFinded)
                    {
                        PoolingFunction(enviromentObjects, 1);
                        aux = findOnPool("signPost(Clone)", l);
                    }
                    break;

                case enviromentStuff.trafficSignal:
                    aux = findOnPool("trafficSignal(Clone)", l);
                    if(aux == null && instantiateMoreWhenObjectNotFinded)
                    {
                        PoolingFunction(enviromentObjects, 1);
                        aux = findOnPool("trafficSignal(Clone)", l);
                    }
                    break;


                default:
                    // A none slot keeps its place in l as a null and resets aux, so the previous
                    // slot's object isn't repositioned below.
                    l.Add(null);
                    aux = null;
                    break;
            }
            // The object is parented first so that the position from positionOfObjects is read in
            // the piece's local space.
            if(aux!= null)
            {            
                //distributing unorganized pieces
                aux.transform.parent = parent;
                aux.transform.localPosition = positionOfObjects(i, templatesOfObjects[numTemplate][i], p);
            }
        }//for
            
        //add the list to the system

            if (j == isJunction.none)
            {
                // Main-road objects go to the list trimmed by removeLastObjects; branch objects
                // wait in the provisional lists until the junction resolves.
                enviromentStuffQueue.Add(l);
                
            }
            else
            if (j == isJunction.left)
            {
                enviromentStuffQueueLeft_ProvisionalRoad.Add(l);
            }
            else
            if (j == isJunction.right)
            {
                enviromentStuffQueueRight_ProvisionalRoad.Add(l);
            }

    }//fillwithobjects

    //returns position on the map
    Vector3 positionOfObjects(int num, enviromentStuff type, pieces p)
    {
        // Builds the local position in three passes: x (which side of the road) from the piece
        // type and slot, y (height) from the object type, and z (along the piece) from the piece
        // type and slot.
        if(num>11)
        {
            return new Vector3(-1000, -1000, -1000);
        }
        Vector3 aux;
        //set lateral position
        switch(p)
        {
            // On an offset start the left slots move out (-8, -13, -19) as the road widens.
            // Example: slot 4 gets x -19, and z 15 from the last pass.
            case pieces.offsetStart:
                if(num < 2)
                {
                    aux = new Vector3(-8, 0, 0);
                }
                else
                if(num == 2)
                {
                    aux = new Vector3(-13, 0, 0);
                }
                else
                if(num < 6)
                {
                    aux = new Vector3(-19, 0, 0);
                }
                else
                if(num < 9)
                {
                    aux = new Vector3(8, 0, 0);
                }
                else
                if(num == 9)
                {
                aux = new Vector3(3, 0, 0);
                }
                else
                {
                    aux = new Vector3(0, 0, 0);
                }

                break;
            case pieces.offsetEnd:
                if(num < 2)
                {
                    aux = new Vector3(8, 0, 0);
                }
                else
                if(num == 2)
                {
                    aux = new Vector3(13, 0, 0);
                }
                else
                if(num < 6)
                {
                    aux = new Vector3(20, 0, 0);
                }
                else
                if(num < 9)
                {
                    aux = new Vector3(-8, 0, 0);
                }
                else
                if(num == 9)
                {
                aux = new Vector3(-3, 0, 0);
                }
                else
                {
                    aux = new Vector3(0, 0, 0);
                }

                break;


            // Left corners put slots 0 to 7 on the sides and slots 8 to 11 across the corner at x
            // 9, -3, -14 and -15; right corners mirror these signs.
            case pieces.leftCorner:
                if(num < 3)
                {
                    aux = new Vector3(-8, 0, 0);
                }
                else if(num < 6)
                {
                    aux = new Vector3(8, 0, 0);
                }              
                else
                if(num < 8)
                {
                    aux = new Vector3(8, 0, 0);
                }
                else
                if(num == 8)
                {
                aux = new Vector3(9, 0, 0);
                }
                else
                if(num == 9)
                {
                aux = new Vector3(-3, 0, 0);
                }
                else
                if(num == 10)
                {
                aux = new Vector3(-14, 0, 0);
                }
                else
                {
                    aux = new Vector3(-15, 0, 0);
                }
                break;
            case pieces.rightCorner:
                if(num < 3)
                {
                    aux = new Vector3(8, 0, 0);
                }
                else
                if(num < 6)
                {
                    aux = new Vector3(-8, 0, 0);
                }
                else
                if(num < 8)
                {
                    aux = new Vector3(-8, 0, 0);
                }
                else
                if(num == 8)
                {
                    aux = new Vector3(-9, 0, 0);
                }
                else
                if(num == 9)
                {
                    aux = new Vector3(3, 0, 0);
                }
                else
                if(num == 10)
                {
                    aux = new Vector3(14, 0, 0);
                }
                else
                {
                    aux = new Vector3(15, 0, 0);
                }
                break;

            // Junction slots: 0 to 3 on the left (-8), 4 to 7 on the right (8), and 8 to 11
            // further out at ±16.
            case pieces.junction:
                if(num < 4)
                {
                    aux = new Vector3(-8, 0, 0);
                }
                else
                if(num < 8)
                {
                    aux = new Vector3(8, 0, 0);
                }
                else
                if(num < 10)
                {
                    aux = new Vector3(-16, 0, 0);
                }
                else
                if(num < 12)
                {
                    aux = new Vector3(16, 0, 0);
                }
                else
                {
                    aux = new Vector3(-1000, -1000, -1000);
                }
                break;

            // Straights and any other type: slots 0 to 5 on the left at x -8 and 6 to 11 on the
            // right at x 8.
            default:
                if(num < 6 )
                aux = new Vector3(-8, 0, 0);
                else
                aux = new Vector3(8, 0, 0);
                break;
        }

        // Only the height depends on the object type; none leaves y at 0, though none slots are
        // never placed.
        switch(type)
        {
            case enviromentStuff.bin:
                aux.y = 2;
                break;

            case enviromentStuff.hydrant:
                aux.y = .5f;
                break;

            case enviromentStuff.motorbike:
                aux.y = 1f;
                break;

            case enviromentStuff.tree:
                aux.y = 6f;
                break;

            case enviromentStuff.signPost:
                aux.y = 1f;
                break;

            case enviromentStuff.trafficSignal:
                aux.y = 1;
                break;                        
        }
        
        // Corner rows: slots 0/4 at z -25, 1/5 at -15, 2/3/6 at -5, 7 at 6, 8 to 10 at 18 and 11
        // at 1. Example: left corner slot 9 gives (-3, y, 18).
        if(p ==  pieces.leftCorner || p == pieces.rightCorner)
        {
            if(num == 0 || num == 4)
            {
                aux.z = -25;
            }
            else if(num == 1 || num == 5)
            {
                aux.z = -15;
            }
            else if(num == 2 || num == 6 || num == 3)
            {
                aux.z = -5;
            }
            else if(num == 7)
            {
                aux.z = 6;
            }
            else if(num == 10 || num == 9 || num == 8)
            {
                aux.z = 18;
            }
            else
            {
                aux.z = 1;
            }
        }
        else
        if(p == pieces.junction)
        {
            // Junction slots pair off along the piece at z -25, -15, 15 and 25, leaving the
            // crossing free; the outer slots sit at z -8 or 8.
            if(num == 0 || num == 4)
            {
                aux.z = -25;
            }
            else if(num == 1 || num == 5)
            {
                aux.z = -15;
            }
            else if(num == 2 ||num == 6 )
            {
                aux.z = 15;
            }
            else if(num == 3 || num == 7)
            {
                aux.z = 25;
            }
            else if(num == 8 || num==10)
            {
            aux.z = -8;
            }
            else
            {
               aux.z = 8;
            }
        }
        else
        {
            // Straights and offsets share one six-row pattern: slot i and slot i+6 share z, from
            // -25 to 25 in steps of 10.
            if(num == 0 || num == 6)
            {
                aux.z = -25;
            }
            else if(num == 1 || num == 7)
            {
                aux.z = -15;
            }
            else if(num == 2 || num == 8)
            {
                aux.z = -5;
            }
            else if(num == 3 || num == 9)
            {
                aux.z = 5;
            }
            else if(num == 4 || num == 10)
            {
                aux.z = 15;
            }
            else if(num == 5 || num == 11)
            {
                aux.z = 25;
            }        
        }   

        return aux;
    }//positionobjects

    //destroy the last object on the queue
    void removeLastObjects()
    {

        // Trimmed with the same limit as the building queues and called from removeLastBuildings,
        // so objects retire together with their road piece.
        if (enviromentStuffQueue.Count > maxNumberPiecesStored)
        {
            foreach (GameObject i in enviromentStuffQueue[0])
            {
                if (i != null)
                {
                    i.SetActive(false);
                    i.transform.parent = null;
                    i.transform.position = new Vector3(-1000, -1000, -1000);
                    sendToPoll(i);
                }
            }
            enviromentStuffQueue.RemoveAt(0);
        }       

    }//remove_last_object


    //////////////////////Utility circuit Region/////////////////

    void emptyList(List<GameObject> l)
    {
        // Only removes entries; the GameObjects themselves are not touched.
        if (l.Count > 0)
        {   
            l.RemoveRange(0, l.Count);
        }
    }

    /// <summary>
    /// Clears each inner list in place before emptying the outer one, so any other list that shares
    /// an inner list object sees it emptied too.
    /// </summary>
    void emptyList(List<List<GameObject>> l)
    {
        
        if (l.Count > 0)
        {
            foreach(List<GameObject> l2 in l)
            {
                emptyList(l2);
            }
            l.RemoveRange(0, l.Count);
        }
    }

    void copyBidimensionalList(List<List<GameObject>> copyFrom, List<List<GameObject>>copyIn)
    {
        // New inner lists are created for the copy, which matters because callers empty the source
        // with emptyList right afterwards, and that clears inner lists in place.
        if(copyIn.Count>0)
        {
            emptyList(copyIn);
        }
		
        for (int i = 0; i < copyFrom.Count; i++)
        {
            copyIn.Add(new List<GameObject>{});
            foreach (GameObject go in copyFrom[i])
            {
                copyIn[i].Add(go);
            }
        }
    }
    #region control rotation / bend
    /// <summary>
    /// Moves the turn count one step toward 2, stopping there. Leaving -2 clears merged so the
    /// one-off merge runs again the next time placement is blocked or the queue is full.
    /// </summary>
    public void increaseOrientationTurn()
    {
        if(orientationTurns == -2)
        {
            if (mergeEnable)
            {
                merged = false;
            }
        }
        if (orientationTurns < 2)
        {
            orientationTurns++;
        }
    }
    /// <summary>
    /// Mirror of increaseOrientationTurn: moves toward -2, stopping there, and leaving 2 clears
    /// merged.
    /// </summary>
    public void dicreaseOrientationTurn()
    {
        if(orientationTurns == 2)
        {
            if (mergeEnable)
            {
                merged = false;
            }
        }
        
        if (orientationTurns > -2)
        {
            orientationTurns--;
        }
    }
    #endregion control rotation / bend



    #region priority system
    /*returns a value between minimun and minimun + 2 depending on the priority %-value of the system.
     *Useful for methods like buildings sizes distribution
     * and enviroments objects distribution
     */ 


     //has a minimun value
    sbyte buildings_SizesPrioritySystem(int minimun=0)
    {
        // Rolls 0 to 100 in whole steps (101 values, within sbyte range) and compares against the
        // running sum of the first two percentages. Example: with 50 and 30, 0–49 gives minimun,
        // 50–79 gives minimun+1 and 80–100 gives minimun+2.
        sbyte aux;
        aux = (sbyte)Mathf.Round(Random.value * 100);
        if(aux < priorityPerCentSystemBuildings[0])
        {
            return (sbyte)minimun;
        }
        else if( aux< priorityPerCentSystemBuildings[0]+priorityPerCentSystemBuildings[1])
        {
            return (sbyte)(minimun+1);
        }
        else
        {
            return (sbyte)(minimun+2);
        }
    }

    //has a minimun value
    sbyte enviroment_objectsPrioritySystem(int minimun=0)
    {
        // Same roll as for buildings, read against the environment percentages; with the default
        // minimun of 0 the result is a template index 0 to 2.
        sbyte aux;
        aux = (sbyte)Mathf.Round(Random.value * 100);
        if(aux < priorityPerCentSystemEnviroment[0])
        {
            return (sbyte)minimun;
        }
        else if( aux< priorityPerCentSystemEnviroment[0]+priorityPerCentSystemEnviroment[1])
        {
            return (sbyte)(minimun+1);
        }
        else
        {
            return (sbyte)(minimun+2);
        }
    }
    #endregion

    /// <summary>
    /// Sends children tagged with tag back to the pool. The children are walked from the last, so
    /// detaching one does not skip the next.
    /// </summary>
    void freeChildsWithTag(Transform parent, string tag)
    {
        
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            // GetChild also returns inactive children, so buildings parked by setBuildingToNone
            // are released as well.
            if (child.gameObject.CompareTag(tag))
            {
                child.gameObject.SetActive(false);
                child.gameObject.transform.parent = null;
                child.gameObject.transform.position = new Vector3(-1000, -1000, -1000);

                sendToPoll(child.gameObject);
            }
        }
    }

    /*This functions create the parent
     * that contains containers storing 
     * as many instances of gameobjects
     * as the maxiumum number of pieces 
     * are allowed on the scene.
     * So, will have too more memory consumption. 
     * but most performance when roads spawns.
     */
    void create_GameObject_Pool()
    {
        //var for the container of the roads
        int roadsScale = (maxNumberPiecesStored * 5);

        /*var for cornerLeft. 2 instances added for just in 
         * case the array random numbers returns the same number
         * more times in a row*/
        int leftCornersScale = 2;

        /*var for cornerRight. 2 instances added for just in 
         * case the array random numbers returns the same number
         * more times in a row*/
        int rightCornersScale = 2;

        /*var for junction. 1 instance added*/
        int junctionsScale = 1;
        //var containers of the arrays for the different kind of code structures

        int offsetStartsScale = 20;
        int offsetEndsScale = 20;
        // All counts here are per prefab, because PoolingFunction repeats them for every array
        // entry. With maxNumberPiecesStored 15, each straight prefab gets 75 clones, and size-1,
        // size-2 and size-3 buildings get 105, 75 and 45.
        int buildings1Scale = maxNumberPiecesStored * 7 ,
        buildings2Scale = maxNumberPiecesStored*5,
        buildings3Scale = maxNumberPiecesStored*3;
        int bridgesScale = 5;
        int enviromentObjectsScale = 15;
        //generate the pools for the gameobjects
        PoolingFunction(terrainPrefabs, roadsScale);

        // The script counters raise the default only when larger: with the list above, left
        // corners get 7 and right corners 6 (both over 2), the junction gets 1, and offset starts
        // (1) and ends (11) stay at the default 20.
        if (contCornerLeft < leftCornersScale)
        {
            PoolingFunction(terrainLeftCornersPrefabs, leftCornersScale);
        }
        else
        {
            PoolingFunction(terrainLeftCornersPrefabs, contCornerLeft);
        }


        if (contCornerRight < rightCornersScale)
        {
            PoolingFunction(terrainRightCornersPrefabs, rightCornersScale);
        }
        else
        {
            PoolingFunction(terrainRightCornersPrefabs, contCornerRight);
        }

        if (contJunction < junctionsScale)
        {
            PoolingFunction(terrainJunctionPrefabs, junctionsScale);
        }
        else
        {
            PoolingFunction(terrainJunctionPrefabs, contJunction);
        }

        
        if (contOffsetStart < offsetStartsScale)
        {
            PoolingFunction(terrainOffsetStartPrefabs, offsetStartsScale);
        }
        else
        {
            PoolingFunction(terrainOffsetStartPrefabs, contOffsetStart);
        }

        if (contOffsetEnd < offsetEndsScale)
        {
            PoolingFunction(terrainOffsetEndsPrefabs, offsetEndsScale);
        }
        else
        {
            PoolingFunction(terrainOffsetEndsPrefabs, contOffsetEnd);
        }

        
        PoolingFunction(buildingsPrefabsSize1, buildings1Scale);
        PoolingFunction(buildingsPrefabsSize2, buildings2Scale);
        PoolingFunction(buildingsPrefabsSize3, buildings3Scale);
        PoolingFunction(bridgesPrefabs, bridgesScale);
        // Environment prefabs get 15 clones each, and only when objects are in use.
        if (useEnviromentObjects)
        {
            PoolingFunction(enviromentObjects, enviromentObjectsScale);
        }
        

    }

    void PoolingFunction(GameObject[] gameobjectArray, int jNumber)
    {
        
        // Every clone is created inactive at (-1000,-1000,-1000). Unity names it after its prefab
        // plus (Clone), which is the exact name findOnPool matches; an empty array adds nothing.
        for (int i = 0; i < gameobjectArray.Length; i++)
        {
            for (int j = 0; j < jNumber; j++)
            {

                //random position for mehs importation
                GameObject instance = (GameObject)Instantiate(gameobjectArray[i], new Vector3(-1000, -1000, -1000), Quaternion.identity);
                //spawn the piece
                instance.SetActive(false);


                sendToPoll(instance);
            }

        }
    }

    /// <summary>
    /// The duplicate check compares references by walking the whole pool, so returning the same
    /// object twice adds it once, at a cost that grows with the pool size.
    /// </summary>
    void sendToPoll(GameObject go)
    {
        //avoid to store the same name 2 times
        foreach (GameObject i in go_Pool)
        {
            if (i == go)
            {
                return;
            }
        }

        go_Pool.Add(go);

    }
    /// <summary>
    /// Finds the first inactive pool entry whose name is exactly s, activates it, appends it to q
    /// and removes it from go_Pool; returns null when there is none.
    /// </summary>
    GameObject findOnPool(string s, List<GameObject> q)
    {
        int index = 0;
        foreach (GameObject i in go_Pool)
        {
            if (i.name == s)
            {
                if (i.activeSelf == false)
                {
                    // Returning right after poolDraw is required, because go_Pool has just been
                    // changed and moving the foreach on would throw.
                    poolDraw(index, q);
                    return i;
                }
            }
            index++;
        }
        //"didn't found gameobject on array"
        return null;
    }

    /// <summary>
    /// Returns the first entry with that name whether active or not, and leaves it in the pool.
    /// </summary>
    GameObject findOnPool(string s)
    {
        foreach (GameObject i in go_Pool)
        {
            if (i.name == s)
            {
                return i;
            }
        }
        //"didn't found gameobject on array"
        return null;
    }

    void poolDraw(int index, List<GameObject>  q)
    {
        go_Pool[index].SetActive(true);        
        q.Add(go_Pool[index]);
        
        // Removing the entry means the pool only lists objects that are not in use.
        go_Pool.RemoveAt(index);
    }

    /// <summary>
    /// Retires the oldest main piece: removeLastBuildings first trims its building and object
    /// entries, then queue[0] is deactivated, moved off-screen and returned.
    /// </summary>
    void poolImmerser()
    {
        
        removeLastBuildings();

        // The piece stays active until here, so its children are hidden with it; buildings already
        // returned by removeLastBuildings were detached first.
        queue[0].SetActive(false);
        queue[0].transform.position = new Vector3(-1000, -1000, -1000);
        
        
        sendToPoll(queue[0]);
        queue.RemoveAt(0);


    }//pool inmerser

    /// <summary>
    /// Returns every piece in gos to the pool and empties gos. The single removeLastBuildings call
    /// acts only on the main queues, and branch buildings have already been pooled by
    /// exchangeBuildings_resolveJunction by then.
    /// </summary>
    void poolImmerser(List<GameObject> gos)
    {        
        //remove buildings
        removeLastBuildings();        

        //remove roads        
        foreach (GameObject i in gos)
        {
            i.SetActive(false);
            i.transform.position = new Vector3(-1000, -1000, -1000);
            sendToPoll(i);
        }
        emptyList(gos);

    }//pool inmerser 2

    /// <summary>
    /// Detaches, deactivates and pools every object, but leaves the lists themselves filled;
    /// callers empty them right after.
    /// </summary>
    void moveListToThePool(List<List<GameObject>> l)
    {
        if (l != null)
        {
            foreach (List<GameObject> lAux1 in l)
            {
                if (lAux1 != null)
                {
                    foreach (GameObject i in lAux1)
                    {
                        if (i != null)
                        {
                            i.transform.parent = null;
                            disableGO(i);                            
                        }
                    }
                }
            }
        }
    }//move list
    /// <summary>
    /// Unlike the other return paths, this doesn't move the object off-screen.
    /// </summary>
    void disableGO(GameObject go)
    {
        if (go != null)
        {
            go.SetActive(false);
            sendToPoll(go);
        }
    }
    /// <summary>
    /// Places go at lastRoadPosition with vectorDirection, both of which must already be set for
    /// this step, then counts the piece and trims the queue.
    /// </summary>
    void addNode(GameObject go)
    {
        go.transform.position = lastRoadPosition;
        go.transform.rotation = vectorDirection;
       
        // getNextPrescriptedPiece compares its scripted numbers against this counter; junction
        // branch pieces never pass through here, so they are not counted.
        numberOfPiece++;


        removeNode();
    }
    /// <summary>
    /// Queue growth stops at maxNumberPiecesStored + 1 before the oldest piece is retired.
    /// </summary>
    void removeNode()
    {
        if(queue.Count > maxNumberPiecesStored)
        {
            poolImmerser();
        }


    }
    /// <summary>
    /// Example: heading front and turning left wraps to left (3); heading left and turning left
    /// gives back (2); heading left and turning right wraps to front.
    /// </summary>
    void rotateDirection(bool trueIsLeft)
    {
        //update the value of previous piece direction
        previous_piece_direction = next_piece_direction;

        if (trueIsLeft == true)
        {
            if (next_piece_direction == direction.front)
            {
                next_piece_direction = direction.left;
            }
            else
            {
                next_piece_direction = next_piece_direction - 1;
            }
        }
        else
        {            
            
            if (next_piece_direction == direction.left)
            {
                next_piece_direction = direction.front;
            }
            else
            {
                next_piece_direction = next_piece_direction + 1;
            }
        }
    }//rotate

    /// <summary>
    /// Turns a heading into a Y rotation: front 0, right 90, back 180, left -90.
    /// </summary>
    Quaternion quaternion_direction(direction d)
    {
        Quaternion quat = Quaternion.identity;
        if(d == direction.left)
        {
            quat = Quaternion.Euler(new Vector3(0, -90, 0));
        }
        else
        if(d == direction.right)
        {
            quat = Quaternion.Euler(new Vector3(0, 90, 0));
        }
        else
        if(d == direction.back)
        {
            quat = Quaternion.Euler(new Vector3(0, 180, 0));
        }

        return quat;
    }
    Vector3 nextPosition()
    {
        
        /*
        turnracion-%//turnracion 2.-curver
        1            50//60
        -1              //-60

        NOTE:
        Use lower values for higher speeds to avoid gaps on turns
        
        */
        Vector3 lastPosition = lastRoadPosition;
        // The step from the last piece depends on whether the heading changed. A straight
        // continuation moves 60 along the previous heading. A corner moves 10 along the previous
        // heading and 50 toward the new one, e.g. front then right gives (+50, 0, +10).
        float curveFactor=0, minorVal = 0;
        //one -> straight path
        //hacemos un if para saber si vamos a estar en longitudes rectas o curvas. Pero sabiendo con antelacion que diferente longitud tendra la curva.
        //Por eso, necesitamos saber que calles seran sobre el terreno anterior.        

        //single save
        if(next_piece_direction == previous_piece_direction)
        {
           minorVal = 60;
        }
        //corner road case save
        else
        {
            curveFactor=50;
            minorVal = 10;
        }
        

        // Pending offsets shift 10 units across the previous heading: offSet -1 moves toward that
        // heading's left (-x when front, -z when left, +z when right, +x when back) and +1 moves
        // the other way.
        if (previous_piece_direction == direction.left)
        {
            //offsetz
            if (offSet < 0)
            {
                lastPosition.z -= 10;
            }
            else
            if (offSet > 0)
            {
                lastPosition.z += 10;
            }

            if (next_piece_direction == direction.left)
            {
               
                //left left
                lastPosition += new Vector3(-1 * minorVal, 0, 0);
            }
            else
            if (next_piece_direction == direction.front)
            {
                
                //left front
                lastPosition += new Vector3(-1 * minorVal, 0, curveFactor);
            }
            else
            if (next_piece_direction == direction.back)
            {
                //left back
                lastPosition += new Vector3(-1 * minorVal, 0, -1 * curveFactor);
            }
        }
        else
        if (previous_piece_direction == direction.right)
        {
            //offsetz
            if (offSet < 0)
            {
                lastPosition.z += 10;
            }
            else
            if (offSet > 0)
            {
                lastPosition.z -= 10;
            }
            if (next_piece_direction == direction.right)
            {
                
                //right right
                lastPosition += new Vector3(1 * minorVal, 0, 0);
            }
            else
            if (next_piece_direction == direction.front)
            {
                
                //right front
                lastPosition += new Vector3(1 * minorVal, 0, curveFactor);
            }
            else
            if (next_piece_direction == direction.back)
            {
                //right back
                lastPosition += new Vector3(1 * minorVal, 0, -1 * curveFactor);
            }
        }
        else
        if (previous_piece_direction == direction.front)
        {
            //offsetx
            if (offSet < 0)
            {
                // Example: after an offset start heading front, the next piece lands at x - 10, z
                // + 60 from the last one.
                lastPosition.x -= 10;
            }
            else
            if (offSet > 0)
            {
                lastPosition.x += 10;
            }

            if (next_piece_direction == direction.front)
            {
                
                //front front
                lastPosition += new Vector3(0, 0, 1 * minorVal);
            }
            else
            if (next_piece_direction == direction.right)
            {
                
                //front right
                lastPosition += new Vector3(1 * curveFactor, 0, 1 * minorVal);
            }
            else
            if (next_piece_direction == direction.left)
            {
                //front left
                lastPosition += new Vector3(-1 * curveFactor, 0, 1 * minorVal);
            }
        }
        else
        if (previous_piece_direction == direction.back)
        {
            //offsetx
            if (offSet < 0)
            {
                lastPosition.x += 10;
            }
            else
            if (offSet > 0)
            {
                lastPosition.x -= 10;
            }
            if (next_piece_direction == direction.back)
            {
                //back back
                lastPosition += new Vector3(0, 0, -1 *minorVal);
            }
            else
            if (next_piece_direction == direction.right)
            {
                
                //back right
                lastPosition += new Vector3(curveFactor, 0, -1 * minorVal);
            }
            else
            if (next_piece_direction == direction.left)
            {
                
                //back left
                lastPosition += new Vector3(-1 * curveFactor, 0, -1 * minorVal);
            }
        }
    
        //return offset to the value
        offSet=0;

        // offSet is already back to 0, so each offset piece shifts only the piece right after it.
        return lastPosition;
    }//next pposition

    void junctionProvisional()
    {
        // Builds the left branch and then the right one, maxNumberPiecesStored pieces each, both
        // starting from the junction's lastRoadPosition. Each piece is a random straight or
        // offset, placed by provisional_Side, with its buildings and objects going to that
        // branch's provisional lists.
        Vector3 temp_lastRoadPosition;        
        for (sbyte leftRight = 0; leftRight < 2; leftRight++)
        {

            //default position

            temp_lastRoadPosition = lastRoadPosition;
            // Each branch restarts from the junction position with no pending offset.
            provisionalOffset = 0;

            for (int pieceCount = 0; pieceCount < maxNumberPiecesStored; pieceCount++)
            {
                // round(Random.value * 5): 0 (1/10) gives an offset start, 1 (1/5) an offset end,
                // and 2 to 5 (7/10) a straight.
                sbyte rndNumber = (sbyte)Mathf.Round(Random.value * 5);
                GameObject aux = null;


                if (leftRight == 0)
                {
                    switch (rndNumber)
                    {
                        case 0:
                            rndNumber = (sbyte)Mathf.Round(Random.value * (terrainOffsetStartPrefabs.Length - 1));
                            rndNumber++;
                            aux = forceToLookForPiece(pieces.offsetStart, "Road_OffsetStart" + rndNumber + "(Clone)", ref junctionLeft_provisionalQueue);

                            generate_buildings(aux, pieces.offsetStart, isJunction.left);

                            //create object ornaments

                            if (useEnviromentObjects)
                            {
                                sbyte rndNObjectsEnviroment = enviroment_objectsPrioritySystem();
                                fillWithObjects(aux.transform, rndNObjectsEnviroment, pieces.offsetStart, isJunction.left);
                            }

                            // provisional_Side resets provisionalOffset, and the decrement after
                            // it leaves -1 pending, so the next piece of this branch is shifted by
                            // 10.
                            provisional_Side(aux, ref temp_lastRoadPosition, isJunction.left);
                            //putting the offset
                            --provisionalOffset;
                            break;
                        case 1:
                            rndNumber = (sbyte)Mathf.Round(Random.value * (terrainOffsetEndsPrefabs.Length - 1));
                            rndNumber++;

                            aux = forceToLookForPiece(pieces.offsetEnd, "Road_OffsetEnd" + rndNumber + "(Clone)", ref junctionLeft_provisionalQueue);

                            generate_buildings(aux, pieces.offsetEnd, isJunction.left);
                            //create object ornaments
                            if (useEnviromentObjects)
                            {
                                sbyte rndNObjectsEnviroment = enviroment_objectsPrioritySystem();
                                fillWithObjects(aux.transform, rndNObjectsEnviroment, pieces.offsetEnd, isJunction.left);
                            }
                            provisional_Side(aux, ref temp_lastRoadPosition, isJunction.left);
                            //putting the offset
                            ++provisionalOffset;
                            break;

                        default:
                            rndNumber = (sbyte)Mathf.Round(Random.value * (terrainPrefabs.Length - 1));
                            rndNumber++;
                            aux = forceToLookForPiece(pieces.straight, "Road_Straight" + rndNumber + "(Clone)", ref junctionLeft_provisionalQueue);

                            generate_buildings(aux, pieces.straight, isJunction.left);
                            //create object ornaments
                            if (useEnviromentObjects)
                            {
                                sbyte rndNObjectsEnviroment = enviroment_objectsPrioritySystem();
                                fillWithObjects(aux.transform, rndNObjectsEnviroment, pieces.straight, isJunction.left);
                            }
                            provisional_Side(aux, ref temp_lastRoadPosition, isJunction.left);
                            break;
                    }
                }//leftRight
                else //leftRight right result
                {
                    switch (rndNumber)
                    {
                        case 0:
                            rndNumber = (sbyte)Mathf.Round(Random.value * (terrainOffsetStartPrefabs.Length - 1));
                            rndNumber++;
                            aux = forceToLookForPiece(pieces.offsetStart, "Road_OffsetStart" + rndNumber + "(Clone)", ref junctionRight_provisionalQueue);

                            generate_buildings(aux, pieces.offsetStart, isJunction.right);
                            //create object ornaments
                            if (useEnviromentObjects)
                            {
                                sbyte rndNObjectsEnviroment = enviroment_objectsPrioritySystem();
                                fillWithObjects(aux.transform, rndNObjectsEnviroment, pieces.offsetStart, isJunction.right);
                            }
                            provisional_Side(aux, ref temp_lastRoadPosition, isJunction.right);
                            --provisionalOffset;
                            break;
                        case 1:
                            rndNumber = (sbyte)Mathf.Round(Random.value * (terrainOffsetEndsPrefabs.Length - 1));
                            rndNumber++;
                            aux = forceToLookForPiece(pieces.offsetEnd, "Road_OffsetEnd" + rndNumber + "(Clone)", ref junctionRight_provisionalQueue);

                            generate_buildings(aux, pieces.offsetEnd, isJunction.right);
                            //create object ornaments
                            if (useEnviromentObjects)
                            {
                                sbyte rndNObjectsEnviroment = enviroment_objectsPrioritySystem();
                                fillWithObjects(aux.transform, rndNObjectsEnviroment, pieces.offsetEnd, isJunction.right);
                            }
                            provisional_Side(aux, ref temp_lastRoadPosition, isJunction.right);



                            ++provisionalOffset;
                            break;

                        default:
                            rndNumber = (sbyte)Mathf.Round(Random.value * (terrainPrefabs.Length - 1));
                            rndNumber++;
                            aux = forceToLookForPiece(pieces.straight, "Road_Straight" + rndNumber + "(Clone)", ref junctionRight_provisionalQueue);

                            generate_buildings(aux, pieces.straight, isJunction.right);
                            //create object ornaments
                            if (useEnviromentObjects)
                            {
                                sbyte rndNObjectsEnviroment = enviroment_objectsPrioritySystem();
                                fillWithObjects(aux.transform, rndNObjectsEnviroment, pieces.straight, isJunction.right);
                            }
                            provisional_Side(aux, ref temp_lastRoadPosition, isJunction.right);

                            break;
                    }

                }//else leftright for the false result
                // Assigned after provisional_Side has advanced the temporary position, so the
                // first branch piece lands 60 units from the junction; its rotation was set inside
                // provisional_Side.
                aux.transform.position = temp_lastRoadPosition;
            }//piece creator
        }//leftRight

        //for the junction function
        junctionPosition = lastRoadPosition;
        // The junction branch of joining_pieces set previous_piece_direction to the heading before
        // this call, so this is the heading through the junction.
        junctionDirection = previous_piece_direction;

        //start junction system
        junction = true;

        //for the spawns of the provisional streets
        if (mergeEnable)
        {
            // Road meshes of both branches go into one merger, and buildings get a merger per
            // branch, limited to the first 5 pieces of each when mergeAllBuildings is false.
            List<GameObject> lAux = new List<GameObject>();
            lAux.AddRange(junctionLeft_provisionalQueue);
            lAux.AddRange(junctionRight_provisionalQueue);
            meshMergerSpawnProvisional.clearList();
            meshMergerSpawnProvisional.mergeListWithChilds(lAux);

            if (useBuildings)
            {
                meshMergerSpawnProvisionalBuildingsLeft.clearList();
                meshMergerSpawnProvisionalBuildingsRight.clearList();

                if (mergeAllBuildings || junctionLeft_provisionalQueue.Count < 5)
                {
                    meshMergerSpawnProvisionalBuildingsLeft.mergeListWithBuildings(junctionLeft_provisionalQueue);

                }
				else
				{
					meshMergerSpawnProvisionalBuildingsLeft.mergeListWithBuildings(junctionLeft_provisionalQueue.GetRange(0, 5));

				}
                if (mergeAllBuildings || junctionRight_provisionalQueue.Count < 5)
                {
                   
                    meshMergerSpawnProvisionalBuildingsRight.mergeListWithBuildings(junctionRight_provisionalQueue);
                }
				else
				{
					meshMergerSpawnProvisionalBuildingsRight.mergeListWithBuildings(junctionRight_provisionalQueue.GetRange(0, 5));

				}
            }
        }
    }//junction provisional

    /*
     * Looks for a piece on the pool and instantiates more
     * pieces when none is found, so it never returns a null value.
     * Most used for junctions
     * */ 
    GameObject forceToLookForPiece (pieces p,  string s,  ref List<GameObject> l)
    {
        // The first six tries look up the same name. After that, 5 clones of every prefab of the
        // type are instantiated, the lookup is retried and the counter is reset, repeating until a
        // piece is found; only straight and offset types are handled.
        sbyte auxCont = 0;
        GameObject go= null;        
        
        do
        {
            ++auxCont;
            if(auxCont < 7)
            {
                go = findOnPool(s, l);                
            }
            else
            if(go== null)
            {
                print("NO ROADS ON GAMEOBJECTPOOL. INTANTIATING SOME MORE...");                
                switch(p)
                {
                    case pieces.offsetStart:
                        PoolingFunction(terrainOffsetStartPrefabs, 5);
                        break;

                    case pieces.offsetEnd:
                        PoolingFunction(terrainOffsetEndsPrefabs, 5);
                        break;

                    case pieces.straight:
                        PoolingFunction(terrainPrefabs, 5);
                        break;
				}	
                
					go = findOnPool(s, l);
					// Resetting the counter gives six more lookups before the next batch of
					// clones.
					auxCont =0;
            }
            
            
        }while(go==null);

        return go;
    }
    /// <summary>
    /// The left branch runs 90 degrees left of the junction heading and the right branch 90 degrees
    /// right. Each call rotates the piece to that heading and moves the temporary position 60 along
    /// it, adding a 10-unit shift across when an offset is pending. Example: junction heading
    /// front, left branch: rotation -90 and x -= 60 per piece.
    /// </summary>
    void provisional_Side(GameObject piece, ref Vector3 tempLastRoadPosition, isJunction side)
    {
        if (side == isJunction.left)
        {
            if(previous_piece_direction == direction.front)
            {
                piece.transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
                tempLastRoadPosition.x += -60;
                if(provisionalOffset < 0)
                {
                    tempLastRoadPosition.z -= 10;
                }
                else
                if(provisionalOffset > 0)
                {
                    tempLastRoadPosition.z += 10;
                }
            }
            else
            if(previous_piece_direction == direction.left)
            {
                piece.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                tempLastRoadPosition.z += -60;
                if(provisionalOffset < 0)
                {
                    tempLastRoadPosition.x += 10;
                }
                else
                if(provisionalOffset > 0)
                {
                    tempLastRoadPosition.x -= 10;
                }
            }
            else
            if(previous_piece_direction == direction.back)
            {
                piece.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                tempLastRoadPosition.x += 60;
                if(provisionalOffset < 0)
                {
                    tempLastRoadPosition.z += 10;
                }
                else
                if(provisionalOffset > 0)
                {
                    tempLastRoadPosition.z -= 10;
                }
            }
            else
            if(previous_piece_direction == direction.right)
            {
                piece.transform.rotation = Quaternion.identity;
                tempLastRoadPosition.z += 60;
                if(provisionalOffset < 0)
                {
                    tempLastRoadPosition.x -= 10;
                }
                else
                if(provisionalOffset > 0)
                {
                    tempLastRoadPosition.x += 10;
                }
            }
        }
        else
        if (side == isJunction.right)
        {
            if(previous_piece_direction == direction.front)
            {
                piece.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                tempLastRoadPosition.x += 60;
                if(provisionalOffset < 0)
                {
                    tempLastRoadPosition.z += 10;
                }
                else
                if(provisionalOffset > 0)
                {
                    tempLastRoadPosition.z -= 10;
                }
            }
            else
            if(previous_piece_direction == direction.left)
            {
                piece.transform.rotation = Quaternion.identity;
                tempLastRoadPosition.z += 60;
                if(provisionalOffset < 0)
                {
                    tempLastRoadPosition.x -= 10;
                }
                else
                if(provisionalOffset > 0)
                {
                    tempLastRoadPosition.x += 10;
                }
            }
            else
            if(previous_piece_direction == direction.back)
            {
                tempLastRoadPosition.x += -60;
                piece.transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
                if(provisionalOffset < 0)
                {
                    tempLastRoadPosition.z -= 10;
                }
                else
                if(provisionalOffset > 0)
                {
                    tempLastRoadPosition.z += 10;
                }
            }
            else
            if(previous_piece_direction == direction.right)
            {
                piece.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                tempLastRoadPosition.z += -60;
                if(provisionalOffset < 0)
                {
                    tempLastRoadPosition.x += 10;
                }
                else
                if(provisionalOffset > 0)
                {
                    tempLastRoadPosition.x -= 10;
                }
            }
        }
        // The pending offset affects one piece only, the same as offSet does on the main road.
        provisionalOffset = 0;
    }//provisional_Side


    /// <summary>
    /// Runs every frame during a junction. Being within 40 units of piece index 2 of the left
    /// branch picks left; otherwise the same test on the right branch picks right. Failing both,
    /// moving 50 units past the junction along its heading picks front.
    /// </summary>
    void junctionController()
    {
        
        if (movingReference == null)
        {
            Debug.Log("TARGET NOT SET!");
            return;
        }

        //compare position
        if ((junctionLeft_provisionalQueue[2].transform.position - movingReference.transform.position).magnitude < 40)
        {
            resolveJunction(direction.left);
        }
        else
        if ((junctionRight_provisionalQueue[2].transform.position - movingReference.transform.position).magnitude < 40)
        {
            resolveJunction(direction.right);
        }
        else
        //compare position distance.
        if (junctionDirection == direction.front && movingReference.transform.position.z > junctionPosition.z + 50 ||
                    junctionDirection == direction.left && movingReference.transform.position.x < junctionPosition.x - 50 ||
                    junctionDirection == direction.back && movingReference.transform.position.z < junctionPosition.z - 50 ||
                    junctionDirection == direction.right && movingReference.transform.position.x > junctionPosition.x + 50
)
        {
            // Example: junction heading front at z 300; front is chosen once the reference passes
            // z 350 without coming near either branch.
            resolveJunction(direction.front);
        }
    }//junctionController()

    /// <summary>
    /// For none, all branch building and object lists go back to the pool. For left or right, the
    /// other branch's lists and the current main lists are pooled, then the chosen branch's lists
    /// are copied into the main lists and emptied, so the main lists line up with the new main
    /// queue piece by piece.
    /// </summary>
    void exchangeBuildings_resolveJunction(isJunction j)
    {
        //bakup of the buildings from the provisional directions
        //reset provisional lists
        if (j == isJunction.none)
        {
            //move lists and clearing
                moveListToThePool(buildingsQueueLeft_ProvisionalLeftRoad);
                moveListToThePool(buildingsQueueRight_ProvisionalLeftRoad);
                moveListToThePool(buildingsQueueLeft_ProvisionalRightRoad);
                moveListToThePool(buildingsQueueRight_ProvisionalRightRoad);


            emptyList(buildingsQueueLeft_ProvisionalLeftRoad);
            emptyList(buildingsQueueRight_ProvisionalLeftRoad);
            emptyList(buildingsQueueLeft_ProvisionalRightRoad);
            emptyList(buildingsQueueRight_ProvisionalRightRoad);

            if (useEnviromentObjects)
            {
                //move lists and clearing
                    moveListToThePool(enviromentStuffQueueLeft_ProvisionalRoad);
                    moveListToThePool(enviromentStuffQueueRight_ProvisionalRoad);
                emptyList(enviromentStuffQueueLeft_ProvisionalRoad);
                emptyList(enviromentStuffQueueRight_ProvisionalRoad);
            }

        }
        else
        if (j == isJunction.left)
        {
            //move lists and clearing
            moveListToThePool(buildingsQueueLeft_ProvisionalRightRoad);
            moveListToThePool(buildingsQueueRight_ProvisionalRightRoad);
            emptyList(buildingsQueueLeft_ProvisionalRightRoad);
            emptyList(buildingsQueueRight_ProvisionalRightRoad);

            if (useEnviromentObjects)
            {
                //move lists and clearing
                    moveListToThePool(enviromentStuffQueueRight_ProvisionalRoad);
                emptyList(enviromentStuffQueueRight_ProvisionalRoad);
            }




            //move lists and clearing
                moveListToThePool(buildingsQueueLeft1);
                // The main road's buildings are pooled here because resolveJunction retires all of
                // its pieces next.
                moveListToThePool(buildingsQueueRight1);
            emptyList(buildingsQueueLeft1);
            emptyList(buildingsQueueRight1);

            if (useEnviromentObjects)
            {

                //move lists and clearing
                    moveListToThePool(enviromentStuffQueue);

                emptyList(enviromentStuffQueue);
            }


            //copy lists

            copyBidimensionalList(buildingsQueueLeft_ProvisionalLeftRoad, buildingsQueueLeft1);
            // The copied lists hold maxNumberPiecesStored entries per side, so the
            // removeLastBuildings calls made while the old road is retired don't trim them.
            copyBidimensionalList(buildingsQueueRight_ProvisionalLeftRoad, buildingsQueueRight1);

            emptyList(buildingsQueueLeft_ProvisionalLeftRoad);
            emptyList(buildingsQueueRight_ProvisionalLeftRoad);

            if (useEnviromentObjects)
            {
                copyBidimensionalList(enviromentStuffQueueLeft_ProvisionalRoad, enviromentStuffQueue);
                emptyList(enviromentStuffQueueLeft_ProvisionalRoad);
            }


        }
        else
        if (j == isJunction.right)
        {
            //move lists and clearing
                moveListToThePool(buildingsQueueLeft_ProvisionalLeftRoad);
                moveListToThePool(buildingsQueueRight_ProvisionalLeftRoad);
            emptyList(buildingsQueueLeft_ProvisionalLeftRoad);
            emptyList(buildingsQueueRight_ProvisionalLeftRoad);

            if (useEnviromentObjects)
            {
                //move lists and clearing
                    moveListToThePool(enviromentStuffQueueLeft_ProvisionalRoad);
                emptyList(enviromentStuffQueueLeft_ProvisionalRoad);
            }




            //move lists and clearing
                moveListToThePool(buildingsQueueLeft1);
                moveListToThePool(buildingsQueueRight1);
            emptyList(buildingsQueueLeft1);
            emptyList(buildingsQueueRight1);

            if (useEnviromentObjects)
            {

                //move lists and clearing
                    moveListToThePool(enviromentStuffQueue);
                emptyList(enviromentStuffQueue);
            }


            //copy lists
            copyBidimensionalList(buildingsQueueLeft_ProvisionalRightRoad, buildingsQueueLeft1);
            copyBidimensionalList(buildingsQueueRight_ProvisionalRightRoad, buildingsQueueRight1);

            emptyList(buildingsQueueLeft_ProvisionalRightRoad);
            emptyList(buildingsQueueRight_ProvisionalRightRoad);

            if (useEnviromentObjects)
            {
                copyBidimensionalList(enviromentStuffQueueRight_ProvisionalRoad, enviromentStuffQueue);
                emptyList(enviromentStuffQueueRight_ProvisionalRoad);
            }
        }
    }

    /// <summary>
    /// Front drops both branches and keeps the main road. Left or right retires the whole main
    /// queue and the other branch, makes the chosen branch the main queue, and sets headings,
    /// position and offset so that joining_pieces continues from its last piece.
    /// </summary>
    void resolveJunction(direction d)
    {
        junction = false;

        if (d == direction.front)
        {
            exchangeBuildings_resolveJunction(isJunction.none);
            // Branch buildings were pooled by the call above, so only the branch road pieces are
            // returned here.
            poolImmerser(junctionLeft_provisionalQueue);
            poolImmerser(junctionRight_provisionalQueue);
        }
        //left
        else
        {
            if (d == direction.left)
            {
                //make a copy of offset lists of the provisional backup systems
                exchangeBuildings_resolveJunction(isJunction.left);

                /////////

                //remove all the items                
                while (queue.Count > 0)
                {
                    // Each pass also calls removeLastBuildings, which doesn't trim the copied
                    // branch lists because they don't exceed maxNumberPiecesStored.
                    poolImmerser();
                }
                //copy list from left provisional queue to the main queue
                foreach (GameObject piece in junctionLeft_provisionalQueue)
                {
                    // The branch pieces keep their order, so the piece nearest the junction
                    // becomes queue[0] and is the first to be retired.
                    queue.Add(piece);
                }


                //remove left provisional queue
                emptyList(junctionLeft_provisionalQueue);
                //immerse the others
                poolImmerser(junctionRight_provisionalQueue);


                //update prvious and next piece direction
                if (junctionDirection != direction.front)
                {
                    // A left turn of the junction heading, using the enum order: right becomes
                    // front, back becomes right, left becomes back; front wraps to left in the
                    // else branch.
                    next_piece_direction = previous_piece_direction = junctionDirection = junctionDirection - 1;
                }
                else
                {
                    previous_piece_direction = direction.left;
                    next_piece_direction = direction.left;
                }

                // Turn count and corner block are cleared so joining_pieces can place pieces
                // straight away on the new road.
                orientationTurns = 0;
                curveSeparation = false;
            }
            else
            if (d == direction.right)
            {
                //make a copy of the journey piece of roads
                exchangeBuildings_resolveJunction(isJunction.right);

                //remove all the items
                while (queue.Count > 0)
                {
                    poolImmerser();
                }
                //copy list from right provisional queue to the main queue
                foreach (GameObject piece in junctionRight_provisionalQueue)
                {
                    queue.Add(piece);
                }


                //remove right provisional queue
                emptyList(junctionRight_provisionalQueue);
                //immerse the others
                poolImmerser(junctionLeft_provisionalQueue);                
                //update prvious and next piece direction
                if (junctionDirection != direction.left)
                {
                    // A right turn of the junction heading: front becomes right, right becomes
                    // back, back becomes left; left wraps to front in the else branch.
                    next_piece_direction = previous_piece_direction = junctionDirection = junctionDirection + 1;
                }
                else
                {
                    previous_piece_direction = direction.front;
                    next_piece_direction = direction.front;
                }

                orientationTurns = 0;
                curveSeparation = false;

            }
            //move the last position to the actual travelling
            lastRoadPosition = queue[queue.Count - 1].transform.position;
            // Previous and next headings are equal at this point, so the next nextPosition call
            // steps 60 straight on from the last branch piece.
            vectorDirection = quaternion_direction(next_piece_direction);

            // Moves junctionPosition to a far-off value now that no junction is pending.
            junctionPosition = new Vector3(-1000, -1000, -1000);

            //force offset
            //set offset like there was a object
            if (queue[queue.Count - 1].CompareTag("offsetStart"))
            {
                // The tags on the last branch piece set offSet to the value joining_pieces would
                // have left after placing that piece, so the next main piece is shifted the same
                // way.
                offSet = -1;
            }
            else
            if (queue[queue.Count - 1].CompareTag("offsetEnd"))
            {
                offSet = 1;
            }
            else
            {
                offSet = 0;
            }
        }

        if (mergeEnable)
        {
            clearProvisionalSpawnsAndMerge();
        }

    }//resolve junction

    /// <summary>
    /// Empties the provisional mergers with clean and clearList, then rebuilds the main road,
    /// building and object merges from the current queue.
    /// </summary>
    void clearProvisionalSpawnsAndMerge()
    {
        meshMergerSpawnProvisional.clean();

        meshMergerSpawnProvisional.clearList();

        meshMergerSpawn.clearList();
        meshMergerSpawn.mergeListWithChilds(queue);

        if (useBuildings)
        {
        meshMergerSpawnProvisionalBuildingsLeft.clean();
        meshMergerSpawnProvisionalBuildingsRight.clean();
        meshMergerSpawnProvisionalBuildingsLeft.clearList();
        meshMergerSpawnProvisionalBuildingsRight.clearList();

        meshMergerSpawnBuildings.clearList();
		
		// Same 10-piece limit on building merges as everywhere else on the main road.
		if (mergeAllBuildings || queue.Count < 10)
		{
            meshMergerSpawnBuildings.mergeListWithBuildings(queue);
        }
		else
		{
			meshMergerSpawnBuildings.mergeListWithBuildings(queue.GetRange(0, 10));
			
		}
        }
        if (useEnviromentObjects)
        {
            meshMergerSpawnEnviromentObjects.clearList();
        meshMergerSpawnEnviromentObjects.mergeListWithEnviromentObjects(queue);
        }
    }
}//TDC class
