/*
 * Parses room files into scenes and the save line into a PlayerCharacter. readText reads a file
 * one line at a time and branches on the first space-separated token: "->" names the scene, ">"
 * adds a choice, "*" sets sanity and an optional link, "=>" sets a picture, "--" sets a target
 * file and "lvl" opens threat-level variants. Any other line is description. Scene values build up
 * in the static ourStorage and the static desc and choices arrays. A scene enters the dictionary
 * only when its "BREAK" line is read, which also resets that state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

/// <summary>
/// One scene: only the first descCounter and choiceCounter slots of desc and choices hold data. For
/// a door scene, currRoom is the target file name and link the scene to enter there.
/// </summary>
public class Room
{


    public string pictureName;
    public string currRoom;
    public string[] desc;
    public string[] choices;

    public int descCounter;
    public int choiceCounter;
    public int amSanity;

    public string link;

    /// <summary>
    /// Keeps the given arrays rather than copying them; readText allocates new ones after each
    /// BREAK, so scenes do not share arrays.
    /// </summary>
    public Room(int amSanity, string pictureName, string[] choices, string[] desc, int dC, int cC, string cR, string link = "")
    {

        this.amSanity = amSanity;
        this.pictureName = pictureName;
        this.choices = choices;
        this.desc = desc;
        this.descCounter = dC;
        this.choiceCounter = cC;
        this.currRoom = cR;
        this.link = link;
    }
};




/*
The character will keep track of their last 5 rooms and current room.
They can then be returned to at the exact position that they left.
*/
public class PlayerCharacter
{
    public int Sanity;
    public int choicesLeft;
    public string[] prevRooms;
    public int[] threatLvl;
    public string currRoom;
    public int prevRoomC;

    /// <summary>
    /// Start state: sanity 10, eight choices, the Lobby as current room, and five empty slots each
    /// for previous rooms and threat levels.
    /// </summary>
    public PlayerCharacter()
    {
        Sanity = 10;
        prevRooms = new string[5];
        threatLvl = new int[5];
        currRoom = "Assets/createEntryCode/Lobby.txt";
        choicesLeft = 8;
        prevRoomC = 0;

    }

    /// <summary>
    /// Every parameter is optional, but a call with no arguments binds to the parameterless
    /// constructor above. The arrays passed in are stored without copying.
    /// </summary>
    public PlayerCharacter(int sane = 10, string[] pR = null, int[] threatLvl = null, string cR = null, int cL = 8, int pRC = 0)
    {
        Sanity = sane;
        prevRooms = pR;
        this.threatLvl = threatLvl;
        currRoom = cR;
        choicesLeft = cL;
        prevRoomC = pRC;

    }



}




public class readE : MonoBehaviour
{
    /// <summary>
    /// Lines and choices of the scene being read; with 50 slots each, that is the most one scene
    /// can hold.
    /// </summary>
    public static string[] desc = new string[50];
    public static string[] choices = new string[50];

    /// <summary>
    /// Fields of the scene being read; because it is a struct, new storeStuff() resets every field
    /// to zero or null.
    /// </summary>
    static storeStuff ourStorage = new storeStuff();

    // Loads from text file, and stores it into dictionary
    public static Dictionary<string, Room> readText(StreamReader sR, int threatLevel)
    {
        Dictionary<string, Room> myDictionary = new Dictionary<string, Room>();

        Debug.Log("ENTER");
        string totString = sR.ReadLine();
        string currentKeyWord = string.Empty;
        while (totString != null)
        {
            Debug.Log("This is your totString right now: " + totString);
            string[] tagInfo = totString.Split(' ');
            // Dictionary.Add throws ArgumentException if two scenes in one file share a name; the
            // key is the last "->" name seen.
            if (totString == "BREAK") //This breaks up rooms, adding them to your dictionary
            {
                myDictionary.Add(currentKeyWord, new Room(ourStorage.amSanity, ourStorage.pictureName, choices, desc, ourStorage.descCounter,
                                       ourStorage.choiceCounter, ourStorage.currRoom, ourStorage.link));
                ourStorage = new storeStuff();
                desc = new string[50];
                choices = new string[50];
            }
            else if (tagInfo[0] == "--")
            {
                ourStorage.currRoom = tagInfo[1];
            }
            else if (tagInfo[0] == "->")
            {
                currentKeyWord = string.Empty;
                // The words after the tag are rejoined with single spaces, so "-> Open Red Door"
                // gives the key "Open Red Door", which must equal the choice text that leads here.
                for (int i = 1; i < tagInfo.Length; i++)
                {
                    currentKeyWord += tagInfo[i]; //account for notion of spaces, by looking at rest of everything.
                    if (i + 1 < tagInfo.Length) currentKeyWord += " ";//naming the scene/key 
                }

            }
            else if (tagInfo[0] == ">")
            {
                string tempKeyWord = string.Empty;
                for (int i = 1; i < tagInfo.Length; i++)
                {
                    tempKeyWord += tagInfo[i]; //account for notion of spaces
                    if (i + 1 < tagInfo.Length) tempKeyWord += " ";
                }
                choices[ourStorage.choiceCounter] = tempKeyWord;
                ourStorage.choiceCounter += 1;
            }
            else if (tagInfo[0] == "*") //adds sanity to this room
            {
                // Convert.ToInt32 throws FormatException on a non-integer. A later lvl block
                // subtracts from this value, so this line must come before that block for the
                // subtraction to last.
                ourStorage.amSanity = Convert.ToInt32(tagInfo[1]);
                if (tagInfo.Length > 2) ourStorage.link = tagInfo[2];
            }
            else if (tagInfo[0] == "=>")
            {
                ourStorage.pictureName = tagInfo[1];
            }

            else //This is our description.
            {
                int pos;
                // A lvl block holds one description variant per level. Each "lvl n" line is
                // followed by its text, "==" ends a variant and "===" ends the block. Only the
                // variant whose n equals threatLevel is kept.
                if ((tagInfo[0] == "lvl"))
                {
                    pos = Convert.ToInt32(tagInfo[1]);
                    if (pos == threatLevel)
                    {
                        while (true)
                        {
                            totString = sR.ReadLine();
                            tagInfo = totString.Split(' ');

                            // After the chosen variant, everything up to "===" is skipped, so
                            // later variants are not read as description.
                            if (totString == "==" || totString == "===")
                            {
                                while (totString != "===") totString = sR.ReadLine();
                                break;
                            }

                            else
                            {
                                desc[ourStorage.descCounter] = totString;
                                ourStorage.descCounter += 1;
                            }
                        }
                    }
                    else
                    {
                        // Skips lines, "==" included, until a "lvl" line with the wanted number
                        // appears.
                        while (pos != threatLevel)
                        {
                            totString = sR.ReadLine();
                            tagInfo = totString.Split(' ');
                            if (tagInfo[0] == "lvl")
                                pos = Convert.ToInt32(tagInfo[1]);
                        }

                        while (true)
                        {
                            totString = sR.ReadLine();
                            tagInfo = totString.Split(' ');

                            if (totString == "==" || totString == "===")
                            {
                                while (totString != "===") totString = sR.ReadLine();
                                break;
                            }

                            else
                            {
                                desc[ourStorage.descCounter] = totString;
                                ourStorage.descCounter += 1;
                            }
                        }
                    }
                    // pos now equals threatLevel, so the scene's sanity falls by the level: "* 2"
                    // with threat level 3 leaves -1.
                    ourStorage.amSanity -= pos;
                }
                else
                {
                    // Blank lines also land here, since splitting an empty line gives one empty
                    // token.
                    desc[ourStorage.descCounter] = totString;
                    ourStorage.descCounter += 1;
                }
            }
            totString = sR.ReadLine();
        }
        return myDictionary;
    }

    /// <summary>
    /// Token 0 is sanity and token 1 is "[", so previous rooms start at j = 2 and run up to "]".
    /// The first j += 2 steps over "] [" to the threat levels. The second steps over "]" and the
    /// empty token, leaving currRoom at j, choicesLeft at j + 1 and prevRoomC at j + 2. Example:
    /// "11 [ A ] [ 3 4 5 4 3 ]  B 8 1" gives rooms {A}, levels 3 4 5 4 3, room B, 8 choices and a
    /// count of 1.
    /// </summary>
    public static PlayerCharacter returnCharacter(string read)
    {
        StreamReader sR = new StreamReader(read);
        string line = sR.ReadLine();
        string[] separate = line.Split(' ');
        // Five slots, so the save may list at most five previous rooms.
        string[] pReL = new string[5];
        int[] tLvl = new int[5];
        int j = 2; //starts at index 2 for decent command lol
        int k = 0;
        while (separate[j] != "]")
        {
            pReL[k] = separate[j];
            k++;
            j++;
        }
        k = 0;
        j += 2;
        while (separate[j] != "]")
        {
            tLvl[k] = Convert.ToInt32(separate[j]);
            k++;
            j++;
        }
        j += 2;
        int choicesLeft = Convert.ToInt32(separate[j + 1]);
        int pRC = Convert.ToInt32(separate[j + 2]);
        PlayerCharacter returner = new PlayerCharacter(Convert.ToInt32(separate[0]), pReL, tLvl, separate[j], choicesLeft, pRC);
        sR.Close();
        return returner;
    }

    /// <summary>
    /// The Lobby the character starts in is recorded as its first previous room, which makes
    /// prevRoomC 1.
    /// </summary>
    public static PlayerCharacter initialize()
    {
        PlayerCharacter returner = new PlayerCharacter();
        returner.prevRooms[returner.prevRoomC] = "Assets/createEntryCode/Lobby.txt";
        returner.prevRoomC += 1;
        return returner;
    }

}

/// <summary>
/// Values collected by readText until a BREAK turns them into a Room; link stays null unless a "*"
/// line gives one.
/// </summary>
public struct storeStuff
{
    public string tag;
    public string pictureName;
    public string currRoom;
    public int descCounter;
    public int choiceCounter;
    public int amSanity;
    public string link;
};
