/*
 * Builds a side-scrolling hill level and places its start, finish, terrain, decorations, obstacles
 * and physics props, either generating it randomly from a level index or rebuilding it from an XML
 * file. Generation turns the index into a cDifficulty, walks random ground points, then hands the
 * point list to buildTerrainByPoints. Decorations, obstacles and physics objects are placed
 * afterwards by raycasting straight down onto the new terrain collider, so the terrain must exist
 * first. The eye-candy range and m_curDifficulty are shared state written during generation and
 * read by the placement passes. saveLevel writes the ground points plus the container children as
 * XML, and loadLevel reads them back by attribute position.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Globalization;
using System.Xml;
using System.IO;
using System.IO.IsolatedStorage;

public class cLevelGenerator : MonoBehaviour {

    //:::::INSPECTOR VARIABLES:::::::
    public Ferr2DT_PathTerrain      m_terrain;
    public GameObject               m_background;
    public GameObject               m_start;
    public GameObject               m_finish;

    /// <summary>
    /// Palette indexed by m_curTint; the chosen colour (with alpha forced to 1) tints the terrain
    /// vertices, decorations and physics objects.
    /// </summary>
    public Color[]                  m_tintColors;
    public int                      m_curTint;

    public cEyeCandy[]              m_eyeCandies;

    public cPhysicObjectPack        m_physicsObjects;

    public cDecorationsPack         m_inFrontDecors;
    public cDecorationsPack         m_behindDecors;

    public cObstaclesPack           m_slopesObstacles;
    public cObstaclesPack           m_middleObstacles;
    public cObstaclesPack           m_singleObstacles;
    
    //:::::INSPECTOR VARIABLES:::::::
    GameObject              m_decorContainer;
    GameObject              m_obstaclesContainer;
    GameObject              m_physicsObjectsContainer;
    
    /// <summary>
    /// Ground polyline of the current level, set by both create methods and read by saveLevel and
    /// the start-position getters; null until one of them runs or after a failed load.
    /// </summary>
    List<Vector2>           m_groundPoints;
    
    /// <summary>
    /// X range of the flat eye-candy segment; placement passes skip it, and it keeps its previous
    /// value (initially 0) on levels without eye candy.
    /// </summary>
    float                   m_eyeCandyStart;
    float                   m_eyeCandyEnd;

    /// <summary>
    /// Level index used by isEyeCandyLevel; generateDecorations depends on generateNewLevel having
    /// set it first.
    /// </summary>
    int                     m_curDifficulty;

	// Use this for initialization
	void Start () {
	
	}

    //***** NEW LEVEL API

    /// <summary>
    /// NEW LEVEL API: Создать новый рандомный уровень по входному index
    /// </summary>
    public void createLevel_GenerateNew(int lvlIndex)
    {
        // Generation also builds the terrain, props, start and finish as side effects; only the
        // point list is kept here.
        m_groundPoints = generateNewLevel(lvlIndex);
    }


    /// <summary>
    /// NEW LEVEL API: Создать новый уровень из файла по входному index
    /// </summary>
    public void createLevel_LoadFromFile(int lvlIndex, bool fromResources)
    {
        // Index is zero-padded to two digits, so 5 gives "level05" and 12 gives "level12".
        string fileName = "level";
        if (lvlIndex < 10)
            fileName += "0";
        fileName += lvlIndex;

        Debug.Log("LOAD LEVEL: " + fileName + " From Resources: " + fromResources);

        m_groundPoints = loadLevel(fileName, fromResources);
        // A missing disk file makes loadLevel return null, leaving m_groundPoints null and the
        // start marker where it was.
        if (m_groundPoints == null)
            return;
        

        // Start sits 50 units right of the first ground point, the same x that
        // getStartVehicalPosition returns.
        m_start.transform.position = new Vector3(m_groundPoints[0].x + 50, m_groundPoints[0].y, 0);

    }

    
    private List<Vector2> generateNewLevel(int lvlIndex)
    {
        List<Vector2> groundPoints = new List<Vector2>();
        Debug.Log("GENERATE LEVEL: " + lvlIndex);

        m_curDifficulty = lvlIndex;
        cDifficulty dif = createDifficultyObject(m_curDifficulty);

        cEyeCandy eyeData = isEyeCandyLevel(m_curDifficulty);
        

        // The ground starts with three flat points at x 0, 50 and 100, so the start marker at x 50
        // sits on level ground.
        float firstLineLength = 50;

        float finishLength = 100;
        
        groundPoints.Add(new Vector2(0, 0));
        groundPoints.Add(new Vector2(firstLineLength, 0));
        groundPoints.Add(new Vector2(firstLineLength + 50, 0));

        float minY = 0;

        float minPointDist = dif.minDist;
        float maxPointDist = dif.maxDist;
        float maxAngleDeg = dif.ang;

        float totalLength = 0;
        bool eyeCandyAdded = false;

        // Stops once the summed step lengths reach the target, so the last step can overshoot it
        // by up to maxDist.
        while (totalLength < dif.levelLength)
        {
            Vector2 prevPoint = groundPoints[groundPoints.Count - 1];

            Vector2 newPoint = new Vector2(0, 0);

            float curAngle = maxAngleDeg;
            int direction = 1;
            // About half the steps go up and half go down.
            if(Random.Range(0, 100) < 50)
            {
                direction = -1;
            }

            float curDist = Random.Range(minPointDist, maxPointDist);            
            float slopeDeg = Random.Range(0, curAngle) * direction;
            // Height change comes from the step length and a random slope up to ang degrees; a
            // 20-unit step at 10° rises by about 3.53.
            float deltaY = curDist * Mathf.Tan(slopeDeg * Mathf.PI / 180);

            newPoint.x = prevPoint.x + curDist;
            newPoint.y = prevPoint.y + deltaY;

            float candyLenght = 20;

            // Once about half the length is covered (half minus 10), one step is replaced by a
            // flat 20-unit piece for the eye candy, and its x range is recorded; totalLength still
            // grows by the random curDist, not by 20.
            if(eyeData != null && !eyeCandyAdded && totalLength >= dif.levelLength / 2 - candyLenght / 2)
            {
                newPoint.x = prevPoint.x + candyLenght;
                newPoint.y = prevPoint.y;

                m_eyeCandyStart = prevPoint.x;
                m_eyeCandyEnd = newPoint.x;

                eyeCandyAdded = true;
            }
            

            // minY starts at 0 and only tracks points added in this loop, which covers the flat
            // start and end because they sit at 0 and at the last loop height.
            if(newPoint.y < minY)
            {
                minY = newPoint.y;
            }

            groundPoints.Add(newPoint);

            totalLength += curDist;
        }

        Vector3 bgPos = m_background.transform.position;
        bgPos.y = minY;
        m_background.transform.position = bgPos;
          
        // Finish marker goes a quarter of the way into the 100-unit flat run that the next line
        // appends.
        m_finish.transform.position = new Vector3(groundPoints[groundPoints.Count - 1].x + 0.25f * finishLength, groundPoints[groundPoints.Count - 1].y, 0);


        groundPoints.Add(new Vector2(groundPoints[groundPoints.Count - 1].x + finishLength, groundPoints[groundPoints.Count - 1].y));



        // Terrain and its collider must be built before the placement passes, which all find the
        // ground by raycasting.
        buildTerrainByPoints(groundPoints);

        m_decorContainer = new GameObject();
        m_decorContainer.name = "Decorations";

        generateDecorations(groundPoints, m_inFrontDecors);
        // Only the behind pack receives the eye-candy prefab, so it is placed once.
        generateDecorations(groundPoints, m_behindDecors, true);

        //OBSTACLES!
        generateObstacles(groundPoints, m_slopesObstacles, m_middleObstacles, m_singleObstacles, dif);
        generatePhysicsObjects(groundPoints, m_physicsObjects, dif);

        // Overrides any earlier start position, putting it 50 units right of the first point on
        // the flat opening stretch.
        m_start.transform.position = new Vector3(groundPoints[0].x + firstLineLength, groundPoints[0].y, 0);
               
        return groundPoints;
    }

    /// <summary>
    /// Scatters random decorations along the ground from x = path[1].x + 20 to the last point, at
    /// random spacing between m_decorMin and m_decorMax, skipping the eye-candy range. Each one is
    /// dropped onto the surface found by a downward raycast from y = 1000, then offset by
    /// m_PosDelta. When needEyeCandy is set and the level has eye candy, its prefab is also placed
    /// at the middle of the flat segment.
    /// </summary>
    void generateDecorations(List<Vector2> path, cDecorationsPack decPack, bool needEyeCandy = false)
    {
        // init is called before any random choice from the pack.
        decPack.init();

        float x = path[1].x + 20;        

        while (true)
        {
            x += Random.Range(decPack.m_decorMin, decPack.m_decorMax);

            if (x > path[path.Count - 1].x)
                break;

            
            // Skipped positions still advance x, so the flat eye-candy piece stays free of
            // decorations.
            if(x >= m_eyeCandyStart && x <= m_eyeCandyEnd)
            {
                continue;
            }

            RaycastHit2D hit;
            hit = Physics2D.Raycast(new Vector2(x, 1000), new Vector2(0, -1), 10000);

            if (hit.collider)
            {
                cDecoration dec = decPack.getRandomDecoration();
                float curAngle = dec.getRandomAngle();
                float curScale = dec.getRandomScale();


                GameObject clone = Instantiate(dec.m_prefab) as GameObject;
                clone.transform.parent = m_decorContainer.transform;
                clone.transform.eulerAngles = new Vector3(0, 0, curAngle);
                clone.transform.localScale = new Vector3(curScale, curScale, curScale);
                SpriteRenderer[] renders = clone.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer rend in renders)
                {
                    // Every child SpriteRenderer gets the tint and the pack's sorting order, but
                    // saveLevel only records the root renderer's order.
                    rend.color = new Color(m_tintColors[m_curTint].r, m_tintColors[m_curTint].g, m_tintColors[m_curTint].b);
                    rend.sortingOrder = decPack.m_zOrder;
                }

                Vector3 hitPoint = hit.point;
                hitPoint += decPack.m_PosDelta;
                clone.transform.position = hitPoint;

            }
            else
            {
                Debug.Log("ERROR RAYCAST!");
            }

            
        }

        cEyeCandy eyeData = isEyeCandyLevel(m_curDifficulty);
        if(eyeData != null && needEyeCandy)
        {
            float middleX = (m_eyeCandyStart + m_eyeCandyEnd) / 2;
            

            RaycastHit2D hit;
            hit = Physics2D.Raycast(new Vector2(middleX, 1000), new Vector2(0, -1), 10000);

            if (hit.collider)
            {
                
                GameObject clone = Instantiate(eyeData.m_prefab) as GameObject;
                clone.name = "EyeCandies/" + clone.name;
                clone.transform.parent = m_decorContainer.transform;
                clone.transform.position = hit.point;
            }
        }

        
    }

    /// <summary>
    /// Places obstacle groups along the ground between path[1].x and the start of the final flat
    /// run. Each group is a random number of adjacent pieces: a slope piece first (or a single
    /// piece when the group has one), then middle pieces. Each piece is tilted to the line between
    /// the ground under its two ends. A piece that would sit too steep is destroyed, the rest of
    /// its group is dropped, and the next group is tried just 1 unit further on instead of after a
    /// random gap.
    /// </summary>
    void generateObstacles(List<Vector2> path, cObstaclesPack slopes, cObstaclesPack middle, cObstaclesPack single, cDifficulty diff)
    {
        // An obstMaxDist of 0 means no obstacles, and m_obstaclesContainer is then not created.
        if (diff.obstMaxDist == 0)
            return;

        m_obstaclesContainer = new GameObject();
        m_obstaclesContainer.name = "Obstacles";

        float x = path[1].x;
        // The second-to-last point is where the appended 100-unit finish stretch begins, so
        // obstacles stay off that stretch.
        float maxX = path[path.Count - 2].x;


        bool needRebuild = false;
        int prevID = -1;
        while (true)
        {
            if(needRebuild == false)
            {
                x += Random.Range(diff.obstMinDist, diff.obstMaxDist);
            }
            else
            {
                x += 1;
            }

            
            if (x > maxX)
                break;

            // A group starting inside the eye-candy range is moved to just past its end.
            if(x >= m_eyeCandyStart && x <= m_eyeCandyEnd)
            {
                x = m_eyeCandyEnd + 1;
            }

            // Random.Range with ints excludes the upper bound; at the difficulty cap
            // maxObstSegments is 5, giving 1 to 4 pieces.
            int numObst = Random.Range(diff.minObstSegments, diff.maxObstSegments);

            needRebuild = false;
            prevID = -1;
            
            for (int i = 0; i < numObst; i++)
            {

                if (x > maxX)
                    break;

                cObstacles dObst = null;
                float widthKoef = 1;
                if (i == 0)
                {
                    dObst = slopes.m_obstacles[Random.Range(0, slopes.m_obstacles.Length)];

                    if (numObst == 1)
                    {
                        dObst = single.m_obstacles[Random.Range(0, single.m_obstacles.Length)];
                    }
                    
                }
                else 
                {
                    int rid = Random.Range(0, middle.m_obstacles.Length);
                    // Re-rolls so two consecutive middle pieces differ, unless only one middle
                    // prefab exists.
                    while(rid == prevID && middle.m_obstacles.Length > 1)
                    {
                        rid = Random.Range(0, middle.m_obstacles.Length);
                    }
                    prevID = rid;

                    dObst = middle.m_obstacles[rid];
                }

                GameObject clone = Instantiate(dObst.prefab) as GameObject;
                Collider2D coll = clone.GetComponent<Collider2D>();
                float myWidth = coll.bounds.size.x * widthKoef;           

                // A nonzero configured length overrides the collider width, which sets both the
                // raycast span and how far x advances.
                if(dObst.length != 0)
                {
                    myWidth = dObst.length;
                }

                float startX = x;
                float endX = x + myWidth;

                RaycastHit2D hitstart = Physics2D.Raycast(new Vector2(startX, 1000), new Vector2(0, -1), 10000);
                RaycastHit2D hitend = Physics2D.Raycast(new Vector2(endX, 1000), new Vector2(0, -1), 10000);

                                

                float xDelta = hitend.point.x - hitstart.point.x;               

                float dist = (hitend.point - hitstart.point).magnitude;
                // Slope angle is acos(dx / distance) between the two hit points; for hits at
                // (100,0) and (110,3), dx = 10, distance ≈ 10.44, giving about 16.7°.
                float angDeg = xDelta / dist;               
                angDeg = Mathf.Acos(angDeg) / Mathf.PI * 180;

                // acos yields only 0..180, so the sign is set from which end is lower, making
                // downhill negative.
                if (hitend.point.y < hitstart.point.y)
                {
                    angDeg = -angDeg;
                }

                bool canPutObstacle = true;
                // Rejects anything steeper than 25° either way, and uphill pieces steeper than
                // 15°; the 16.7° example is rejected uphill but allowed downhill.
                if (Mathf.Abs(angDeg) > 25 || (Mathf.Abs(angDeg) > 15) && hitend.point.y > hitstart.point.y)
                {
                    // Deactivated at once because Destroy only takes effect at the end of the
                    // frame.
                    clone.SetActive(false);
                    canPutObstacle = false;
                }


                clone.transform.parent = m_obstaclesContainer.transform;
                Vector3 pos = hitstart.point;
                clone.transform.position = pos;
                clone.transform.eulerAngles = new Vector3(0, 0, angDeg);
                
                // x moves past this piece so the next piece of the group starts where this one
                // ends.
                x += myWidth;

                if (!canPutObstacle)
                {
                    needRebuild = true;
                    Destroy(clone);
                    break;
                }

            }
        }                
    }


    /// <summary>
    /// Drops physics props from 50 units above the ground at random spacing, from path[4].x up to
    /// path[Count - 3].x. Spacing comes from the pack unless the difficulty overrides it, and a
    /// maxDist of 0 disables the pass. The path needs at least five points for the start index.
    /// </summary>
    void generatePhysicsObjects(List<Vector2> path, cPhysicObjectPack pack, cDifficulty diff)
    {
        pack.init();

        float minDist = pack.m_minDist;
        float maxDist = pack.m_maxDist;

        if(diff.overridePhysicsObjects)
        {
            minDist = diff.physicsMinDist;
            maxDist = diff.physicsMaxDist;
        }

        if(maxDist == 0)
        {
            return;
        }

        m_physicsObjectsContainer = new GameObject();
        m_physicsObjectsContainer.name = "Physics Objects";

        float x = path[4].x;

        while (true)
        {
            x += Random.Range(minDist, maxDist);

            if (x > path[path.Count - 3].x)
                break;

            RaycastHit2D hit;
            hit = Physics2D.Raycast(new Vector2(x, 1000), new Vector2(0, -1), 10000);

            if (hit.collider)
            {
                cPhysicObject curObj = pack.getRandomObject();
                GameObject clone = Instantiate(curObj.m_prefab) as GameObject;
                clone.transform.parent = m_physicsObjectsContainer.transform;                    

                SpriteRenderer[] renders = clone.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer rend in renders)
                {
                    rend.color = new Color(m_tintColors[m_curTint].r, m_tintColors[m_curTint].g, m_tintColors[m_curTint].b);
                }

                Vector3 hitPoint = hit.point;
                hitPoint.y += 50;
                clone.transform.position = hitPoint;

            }
            else
            {
                Debug.Log("ERROR RAYCAST!");
            }


        }

    }

    /// <summary>
    /// Turns the ground polyline into a closed shape for the terrain: a bottom-left corner, every
    /// path point, then a bottom-right corner, with both corners 20 units below the lowest point.
    /// If the lowest point is at -35, the base sits at -55. After rebuilding the path, it recreates
    /// the collider that all placement raycasts hit.
    /// </summary>
    void buildTerrainByPoints(List<Vector2> path)
    {
        float minPathY = path[0].y;
        foreach(Vector2 p in path)
        {
            if(p.y < minPathY)
            {
                minPathY = p.y;
            }
        }

        minPathY -= 20;

        Vector2 p1 = new Vector2(path[0].x, minPathY);
        Vector2 p2 = new Vector2(path[path.Count - 1].x, minPathY);

        m_terrain.smoothPath = true;
        m_terrain.ClearPoints();
        m_terrain.AddPoint(p1, -1);
        foreach (Vector2 p in path)
        {
            m_terrain.AddPoint(p, -1);
        }
        m_terrain.AddPoint(p2, -1);

        m_terrain.vertexColor = new Color(m_tintColors[m_curTint].r, m_tintColors[m_curTint].g, m_tintColors[m_curTint].b);
        m_terrain.RecreatePath(true);
        m_terrain.RecreateCollider();
    }

    //****** SAVE API*******
    /// <summary>
    /// SAVE API: Сохранить уровень 
    /// </summary>
    /// <param name="filename">Имя за которым будет в дальнейштем вестись поиск</param>
    public void saveLevel(string filename)
    {
        // Writes to "LevelsXml/" plus the name exactly as given, while loadLevel's disk path
        // appends ".xml", so a level saved as "level05.xml" is read back by the name "level05".
        StreamWriter sw = new StreamWriter("LevelsXml/" + filename);
        sw.WriteLine("<?xml version='1.0' encoding='windows-1251'?>");
        sw.WriteLine("<data>\n");

        // Attribute order matters: loadLevel reads every element's attributes by position, not by
        // name.
        sw.WriteLine("<finishPos x='" +  m_finish.transform.position.x.ToString(CultureInfo.InvariantCulture) + "' y='" + m_finish.transform.position.y.ToString(CultureInfo.InvariantCulture) + "' z='" + m_finish.transform.position.z.ToString(CultureInfo.InvariantCulture) + "' />");
        
        
        sw.WriteLine("<landscape>");
        // All ground points are written, including the flat opening and finish stretch, so loading
        // rebuilds the same terrain.
        foreach(Vector2 v in m_groundPoints)
        {
            string item = "<p x = '" +  v.x.ToString(CultureInfo.InvariantCulture) + "' y='" + v.y.ToString(CultureInfo.InvariantCulture) + "' />";
            sw.WriteLine(item);
        }
                
        sw.WriteLine("</landscape>\n");

        //OBSTACLES !
        sw.WriteLine("<obstacles>");
        for(int i = 0; i < m_obstaclesContainer.transform.childCount; i++)
        {
            Transform trans = m_obstaclesContainer.transform.GetChild(i);
            string obstStr = "<obst";
            obstStr += " x='" + trans.position.x.ToString(CultureInfo.InvariantCulture) + "' y='" + trans.position.y.ToString(CultureInfo.InvariantCulture) + "' z='" + trans.position.z.ToString(CultureInfo.InvariantCulture) + "'";
            obstStr += " ang= '" + trans.eulerAngles.z.ToString(CultureInfo.InvariantCulture) + "'";
            // Prefab name is the instance name with Unity's "(Clone)" suffix removed; loadLevel
            // resolves it under "Worlds/".
            obstStr += " prefab='" + trans.name.Replace("(Clone)", string.Empty) + "'";
            obstStr += "/>";

            sw.WriteLine(obstStr);
        }
        sw.WriteLine("</obstacles>");

        //DECORATIONS!
        sw.WriteLine("<decor>");
        for (int i = 0; i < m_decorContainer.transform.childCount; i++)
        {
            Transform trans = m_decorContainer.transform.GetChild(i);
            SpriteRenderer rend = trans.GetComponent<SpriteRenderer>();

            // Decorations with no SpriteRenderer on the root are saved with sorting order 0.
            int sortingOrder = 0;
            if(rend)
            {
                sortingOrder = rend.sortingOrder;
            }

            string decStr = "<dec";
            decStr += " x='" + trans.position.x.ToString(CultureInfo.InvariantCulture) + "' y='" + trans.position.y.ToString(CultureInfo.InvariantCulture) + "' z='" + trans.position.z.ToString(CultureInfo.InvariantCulture) + "'";
            decStr += " ang= '" + trans.eulerAngles.z.ToString(CultureInfo.InvariantCulture) + "' scale= '" + trans.localScale.x.ToString(CultureInfo.InvariantCulture) + "'";
            // Decoration prefab names are resolved under "Worlds/#Decorations/" on load.
            decStr += " prefab='" + trans.name.Replace("(Clone)", string.Empty) + "'";
            decStr += " sortingOrder='" + sortingOrder.ToString(CultureInfo.InvariantCulture) + "'";
            decStr += "/>";

            sw.WriteLine(decStr);
        }
        sw.WriteLine("</decor>\n");

        sw.WriteLine("</data>");

        sw.Close();        
             
    }


    //****** LOAD API*******
    /// <summary>
    /// LOAD API: Загрузить уровень из файла
    /// </summary>
    /// <param name="filename">Имя уровня, который был перед этим сохранен в SAVE API</param>
    List<Vector2> loadLevel(string filename, bool fromResources)
    {
        // Rebuilds a saved level: terrain from the landscape points, background height,
        // decorations, obstacles and the finish marker. Physics objects, the start marker and the
        // eye-candy range are not restored here. Returns the ground points, or null if the disk
        // file cannot be opened.
        string content = string.Empty;
        if (fromResources)
        {
            // Resources.Load takes the path without the file extension, so the name is used as is.
            TextAsset res = Resources.Load("LevelsXml/" + filename) as TextAsset;
            content = res.text;
        }
        else
        {

            StreamReader fileReader = null;
            try
            {
                fileReader = new StreamReader("LevelsXml/" + filename + ".xml");
            }
            catch (IOException)
            {
                return null;
            }
            catch (IsolatedStorageException)
            {
                return null;
            }

            while (!fileReader.EndOfStream)
            {
                content += fileReader.ReadLine() + "\n";
            }

            fileReader.Close();
        }

        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver set, the parser does not fetch external DTDs or entities.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(content);

        //LANDSCAPE!!!
        List<Vector2> path = new List<Vector2>();
        // Starting at 0 means the background is never placed above y = 0, whatever the points
        // contain.
        float minPathY = 0.0f;
        XmlNodeList nodes = xmlDoc.GetElementsByTagName("landscape")[0].ChildNodes;
        foreach (XmlNode n in nodes)
        {
            // Attribute 0 is x and attribute 1 is y, matching the order saveLevel writes.
            Vector2 v = new Vector2(float.Parse(n.Attributes[0].InnerText, CultureInfo.InvariantCulture), float.Parse(n.Attributes[1].InnerText, CultureInfo.InvariantCulture));
            path.Add(v);

            if (v.y < minPathY)
            {
                minPathY = v.y;
            }
        }

        buildTerrainByPoints(path);

        Vector3 bgPos = m_background.transform.position;
        bgPos.y = minPathY;
        m_background.transform.position = bgPos;
        
        //DECORATIONS!!!!
        m_decorContainer = new GameObject();
        m_decorContainer.name = "Decorations";

        XmlNodeList decorationNodes = xmlDoc.GetElementsByTagName("decor")[0].ChildNodes;
        foreach (XmlNode n in decorationNodes)
        {
            Vector3 decorPos = new Vector3();
            decorPos.x = float.Parse(n.Attributes[0].InnerText, CultureInfo.InvariantCulture);
            decorPos.y = float.Parse(n.Attributes[1].InnerText, CultureInfo.InvariantCulture);
            decorPos.z = float.Parse(n.Attributes[2].InnerText, CultureInfo.InvariantCulture);

            float ang = float.Parse(n.Attributes[3].InnerText, CultureInfo.InvariantCulture);
            Vector3 decorEulers = new Vector3(0, 0, ang);

            float scale = float.Parse(n.Attributes[4].InnerText, CultureInfo.InvariantCulture);
            Vector3 decorScale = new Vector3(scale, scale, scale);

            // Attribute order is x, y, z, angle, scale, prefab name, sorting order.
            int sortingOrder = int.Parse(n.Attributes[6].InnerText);

            GameObject newDec = Instantiate(Resources.Load("Worlds/#Decorations/" + n.Attributes[5].InnerText)) as GameObject;
            newDec.transform.position = decorPos;
            newDec.transform.eulerAngles = decorEulers;
            newDec.transform.localScale = decorScale;
            newDec.transform.parent = m_decorContainer.transform;

            SpriteRenderer render = newDec.GetComponent<SpriteRenderer>();
            
            if(render)
            {
                render.sortingOrder = sortingOrder;
            }



        }

        //OBSTACLES!!!!
        m_obstaclesContainer = new GameObject();
        m_obstaclesContainer.name = "Obstacles";

        XmlNodeList obstacleNodes = xmlDoc.GetElementsByTagName("obstacles")[0].ChildNodes;
        foreach (XmlNode n in obstacleNodes)
        {
            Vector3 obstaclePos = new Vector3();
            obstaclePos.x = float.Parse(n.Attributes[0].InnerText, CultureInfo.InvariantCulture);
            obstaclePos.y = float.Parse(n.Attributes[1].InnerText, CultureInfo.InvariantCulture);
            obstaclePos.z = float.Parse(n.Attributes[2].InnerText, CultureInfo.InvariantCulture);

            float ang = float.Parse(n.Attributes[3].InnerText, CultureInfo.InvariantCulture);
            Vector3 eulers = new Vector3(0, 0, ang);

            // Attribute order is x, y, z, angle, prefab name.
            GameObject newObstacle = Instantiate(Resources.Load("Worlds/" +  n.Attributes[4].InnerText)) as GameObject;
            newObstacle.transform.position = obstaclePos;
            newObstacle.transform.eulerAngles = eulers;
            newObstacle.transform.parent = m_obstaclesContainer.transform;           
        }
    

        //FINISH POS!!!
        XmlNode n1 = xmlDoc.GetElementsByTagName("finishPos")[0];
        Vector3 finishPos = new Vector3();
        finishPos.x = float.Parse(n1.Attributes[0].InnerText, CultureInfo.InvariantCulture);
        finishPos.y = float.Parse(n1.Attributes[1].InnerText, CultureInfo.InvariantCulture);
        finishPos.z = float.Parse(n1.Attributes[2].InnerText, CultureInfo.InvariantCulture);
        
        m_finish.transform.position = finishPos;
        

        return path;
    }

    
    /// <summary>
    /// Maps a level index to generation settings by linear interpolation, with the index clamped to
    /// 1..30. Length grows from 800 at index 1 to 1500 at index 30 (index 15 gives about 1138).
    /// Ground step and slope settings stop growing at index 20, and obstacle settings at index 12.
    /// </summary>
    cDifficulty createDifficultyObject(int curDiff)
    {
        cDifficulty res = new cDifficulty();
        int minDiff = 1;
        int maxDiff = 30;

        if(curDiff < minDiff)
        {
            curDiff = minDiff;
        }
        else if(curDiff > maxDiff)
        {
            curDiff = maxDiff;
        }

        res.levelLength = lineInterpolate(minDiff, 800, maxDiff, 1500, curDiff);
        int groundDiff = curDiff;
        if (groundDiff > 20)
            groundDiff = 20;

        // At the ground cap of 20, minDist is about 23.1 (k = 20/29 ≈ 0.69, b ≈ 9.31).
        res.minDist = lineInterpolate(minDiff, 10, maxDiff, 30, groundDiff);
        res.maxDist = lineInterpolate(minDiff, 20, maxDiff, 40, groundDiff);
        res.ang = lineInterpolate(minDiff, 7, maxDiff, 30, groundDiff);
        
        //OBSTACLES!
        int obstDiff = curDiff;
        if (obstDiff > 12)
            obstDiff = 12;

        // These lines use 100 as the far end, so at the cap of 12 obstMinDist is only about 28.9,
        // down from 30 at index 1.
        res.obstMinDist = lineInterpolate(minDiff, 30, 100, 20, obstDiff);
        res.obstMaxDist = lineInterpolate(minDiff, 60, 100, 40, obstDiff);
        res.minObstSegments = 1;
        // Integer division: index 1 gives 1, index 12 gives 5.
        res.maxObstSegments = 1 + obstDiff / 3;
               
        string txt = "length: " + res.levelLength;
        txt += " (min: " + res.minDist + ", max: " + res.maxDist + ", ang: " + res.ang;
        txt += " obst-dist(min, max): (" + res.obstMinDist + ", " + res.obstMaxDist + ")";
        txt += " obst(min, max): (" + res.minObstSegments + ", " + res.maxObstSegments + ")";

        Debug.Log(txt);

        return res;
    }

    /// <summary>
    /// Straight line through (x1, y1) and (x2, y2) evaluated at x. Values above x2 are clamped to
    /// y2, but values below x1 are extrapolated, so callers clamp the low end themselves.
    /// </summary>
    float lineInterpolate(float x1, float y1, float x2, float y2, float x)
    {
        if(x > x2)
        {
            return y2;
        }
        float k = (y2 - y1) / (x2 - x1);
        float b = y1 - k * x1;

        return k * x + b;
    }

    //Eye Candy
    cEyeCandy isEyeCandyLevel(int curDiff)
    {
        // Returns the first entry whose m_level matches, or null when none does.
        for(int i = 0; i < m_eyeCandies.Length; i++)
        {
            if(curDiff == m_eyeCandies[i].m_level)
            {
                return m_eyeCandies[i];
            }
        }

        return null;
    }

    public Vector3 getStartVehicalPosition()
    {
        // Vehicle spawn point is 50 units right of and 5 units above the first ground point; this
        // needs m_groundPoints to be set.
        return new Vector3(m_groundPoints[0].x + 50, m_groundPoints[0].y + 5, 0);
    }

    public float getStartX()
    {
        return getStartVehicalPosition().x;
    }

    public float getEndX()
    {
        return m_finish.transform.position.x;
    }
}
