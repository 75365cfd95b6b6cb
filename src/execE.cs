/*
 * Runs a text adventure in a Unity scene: each frame's typed characters build a command, and on
 * Enter the command is matched against the current scene's choices. The matching scene's
 * description is added to the text that OnGUI draws. readE.readText loads room files at the threat
 * level that Randomize gave to that file's slot in threatLevel. Start must call Randomize and
 * readE.initialize before openRoom, because openRoom reads both threatLevel and the static
 * character. An "Open ... Door" choice switches room files, "Sleep" saves the character and "Load"
 * reads it back and reopens its room.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using UnityEngine.UI;
public class execE : MonoBehaviour
{
    /// <summary>
    /// Scenes of the loaded room file, keyed by scene name; the whole dictionary is replaced when
    /// another file is opened.
    /// </summary>
    Dictionary<string, Room> currentDictionary;
    Canvas cV;

    static PlayerCharacter character;
    /// <summary>
    /// Scene whose choice list typed commands are matched against; only openRoom and a door change
    /// it.
    /// </summary>
    static Room currentObj;

    string save = "Assets/createEntryCode/save.txt";
    /// <summary>
    /// A file's index here picks its slot in threatLevel, so a path must equal an entry exactly,
    /// prefix included, for openRoom or a door to find its level.
    /// </summary>
    string[] currentFiles = { "Assets/createEntryCode/Lobby.txt", "Assets/createEntryCode/BreakRoom.txt"};

    int[] threatLevel = { -1, -1, -1, -1, -1 }; //negative = not here, positive = threat level
    AudioClip[] clips = new AudioClip[2];

    string ourText = string.Empty;
    /// <summary>
    /// Text kept above the current description; it is cleared by a door or Load.
    /// </summary>
    string pastText = string.Empty;
    string allText = string.Empty;

    void Start()
    {

        Randomize();
        character = readE.initialize();

        this.cV = GameObject.Find("Canvas").GetComponent<Canvas>();
        openRoom();

    }

    /// <summary>
    /// Reads the character's room file at its threat level and shows its Room1.
    /// </summary>
    void openRoom()
    {
        Debug.Log(character.currRoom);

        StreamReader sR = new StreamReader(character.currRoom);

        int pos = Array.IndexOf(currentFiles, character.currRoom);
        Debug.Log("pos:" + pos);
        int level = threatLevel[pos];
        Debug.Log("level:" + level);

        currentDictionary = readE.readText(sR, level);
        sR.Close();
        // Every room file is expected to hold a scene keyed "Room1"; it is the entry point shown
        // at start and after Load.
        currentObj = currentDictionary["Room1"];
        Debug.Log(currentDictionary["Room1"]);
        accessDesc("Room1");

    }

    /// <summary>
    /// Fills all five slots around one random peak: with rndm = 2 the array becomes 3 4 5 4 3.
    /// </summary>
    void Randomize()
    {
        //currently private
        System.Random random = new System.Random();
        // Peak index 0 to 4, since the upper bound of Next is exclusive.
        int rndm = random.Next(0, 5);

        Debug.Log("Random:" + rndm);

        threatLevel[rndm] = 5;
        int highP = rndm; //avoids messing with rndm
       
        int num = 4;
        rndm--;
        // Each step away from the peak lowers the value by one, and there are at most four steps,
        // so all five slots end between 1 and 5. With rndm = 0 this loop does nothing and the
        // right loop gives 5 4 3 2 1.
        while (rndm >= 0)
        {      
            threatLevel[rndm] = num;
            rndm--;
            num--;
        }

        highP++;
        num = 4;
        while (highP < 5)
        {
            threatLevel[highP] = num;
            highP++;
            num--;
        }

    }


    /// <summary>
    /// Overwrites the save file with one line, for example "11 [ Assets/createEntryCode/Lobby.txt ]
    /// [ 3 4 5 4 3 ]  Assets/createEntryCode/Lobby.txt 8 1". The double space before currRoom makes
    /// an empty token that readE.returnCharacter steps over, and no path may contain a space.
    /// </summary>
    void Sleep()
    {
        FileStream fStream = new FileStream(save, FileMode.Create);
        StreamWriter sW = new StreamWriter(fStream);
        character.Sanity += 1 + currentObj.amSanity;
        character.choicesLeft = 8;
        // Shares the array rather than copying, so later Randomize calls also change the
        // character's saved levels.
        character.threatLvl = threatLevel;


        string thrLvl = string.Empty;
        string prevR = string.Empty;
        for (int i = 0; i < character.prevRoomC; i++)
        {
            Debug.Log("character.prevRooms[i]: " + character.prevRooms[i]);
            prevR = prevR + character.prevRooms[i] + " ";
        }

        for (int i = 0; i < character.threatLvl.Length; i++)
        {
            thrLvl = thrLvl + character.threatLvl[i] + " ";
        }
        string temp = character.Sanity + " [ " + prevR + "] [ " + thrLvl + "]  " + character.currRoom + " " + character.choicesLeft + " " + character.prevRoomC;
        sW.WriteLine(temp);
        sW.Close();
    }


    /// <summary>
    /// Adds a separating newline, then the first descCounter lines of scene s, each followed by a
    /// newline. Callers that want a fresh screen clear allText first.
    /// </summary>
    void accessDesc(string s)
    {

        Debug.Log(currentDictionary[s].descCounter);

        if (allText != "\n")
            allText += "\n";




        for (int i = 0; i < currentDictionary[s].descCounter; i++)
        {
            allText += currentDictionary[s].desc[i] + "\n";
        }
        Debug.Log("All Text: " + allText);
    }


    void Update()
    {

        // Application.Quit is ignored in the Editor, so there the loss message stays on screen.
        if (character.Sanity <= 0)
        {
            pastText = string.Empty;
            allText = "All has been lost.";
            Application.Quit();
        }


        foreach (char c in Input.inputString)
        {
            if (c == "\b"[0])
            {
                if (ourText.Length >= 0)
                {
                    if (ourText.Length > 1)
                        ourText = ourText.Substring(0, ourText.Length - 1);
                    else
                        ourText = string.Empty;

                }
            }

            else if (Input.GetKeyDown(KeyCode.Return))
            {
                // This branch runs when Return went down this frame, whatever c is, and the whole
                // typed line is then handled as one command.
                int s = 0;
                if (ourText.Equals("Load"))
                {
                    character = readE.returnCharacter(save);
                    // threatLevel takes the loaded array itself, so from here on it and the
                    // character share one array.
                    threatLevel = character.threatLvl;
                    pastText = string.Empty;
                    allText = string.Empty;
                    openRoom();
                }
                else if (ourText.Equals("Sleep"))
                {
                    // Randomize runs first, so the save records the new levels, while the loaded
                    // scenes keep their old level until a file is reopened.
                    Randomize();
                    Sleep();
                }
                else
                {

                    // The search stops at the first match or at s == choiceCounter; the slot at
                    // choiceCounter holds no choice, so the check below rejects that stop.
                    while ((ourText != currentObj.choices[s])
                               && (s < (currentObj.choiceCounter)))
                    {
                        s += 1;

                    }
                    Debug.Log("s: " + s);
                    Debug.Log("currentObj.choiceCounter: " + currentObj.choiceCounter);

                    if ((s <= currentObj.choiceCounter)
                        && (ourText == currentObj.choices[s]))
                    {
                        // The choice text is also the key of the scene it leads to. Its sanity is
                        // granted once and then zeroed, so repeating the choice gives nothing
                        // more.
                        character.Sanity += currentDictionary[currentObj.choices[s]].amSanity;

                        currentDictionary[currentObj.choices[s]].amSanity = 0;


                        string sentence = currentObj.choices[s];

                        if (pastText == string.Empty)
                        {
                            pastText = allText;
                        }

                        // currentObj stays as it is, so the next command is matched against the
                        // same choice list.
                        allText = string.Empty;
                        accessDesc(sentence);


                        string[] splitText = ourText.Split(' ');
                        // "Open Break Door" splits into Open, Break, Door and passes this test;
                        // "Open Break Room Door" has "Room" at index 2 and does not.
                        if ((splitText.Length > 2) && (splitText[0] == "Open") && (splitText[2] == "Door"))
                        {
                            Debug.Log("---------------Inner Circle---------------");

                            string saveLink = currentDictionary[ourText].link;

                            Debug.Log("saveLink:" + saveLink);
                            // The trailing slash means no separator is added, giving paths like
                            // Assets/createEntryCode/BreakRoom.txt that must match currentFiles.
                            string storePath = System.IO.Path.Combine("Assets/createEntryCode/", currentDictionary[ourText].currRoom);
                            Debug.Log("Path:" + storePath);
                            StreamReader newFile = new StreamReader(storePath);
                            // Stored path is what Sleep saves and what Load reopens.
                            character.currRoom = storePath;

                            int pos = Array.IndexOf(currentFiles, storePath); //need relative pos for proper referencing
                            int level = threatLevel[pos];

                            currentDictionary = readE.readText(newFile, level);
                            newFile.Close();
                            currentObj = currentDictionary[saveLink];
                            accessDesc(saveLink);
                            pastText = string.Empty;
                        }

                    }

                    // Every command except Load and Sleep costs a choice, whether it matched or
                    // not. From 8, choicesLeft reaches -1 after nine commands, and after that each
                    // command costs 1 sanity until Sleep resets it.
                    if (character.choicesLeft >= 0)
                        character.choicesLeft -= 1;
                    else
                        character.Sanity -= 1;
                }

                ourText = string.Empty;
            }

            else
            {
                ourText += c;
            }
        }
    }

    void OnGUI()
    {

        GUI.color = Color.green;

        // The label spans the canvas's pixel area and stacks the kept text, the current text and
        // the line being typed.
        GUI.Label(new Rect(0, 0, this.cV.pixelRect.width, this.cV.pixelRect.height), pastText +"\n" + allText + "\n" + ourText);
    }
}
