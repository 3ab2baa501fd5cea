/*
 * Saves and loads player profiles, the index of profile names, general settings and a news file as
 * XML under the app's persistent data folder. Each profile is written twice into its own
 * subfolder: a private file with every section, and a public file with only the user_data block,
 * filtered by the profile's privacy level. Both files are first written to a temporary file and
 * then copied over the real one. LoadProfileFile parses either file back into a Profile, reading a
 * section only when its element is found and leaving the new Profile's values otherwise. The
 * profile writers and readers share the static currentFileStream and currentXmlWriter, so each
 * open through GetXmlTextWriter or GetInputStream must be closed with CloseStreams before the next
 * open.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Security.Cryptography;

/// <summary>
/// class for reading and storing profiles
/// </summary>
public class WS_ProfileIO
{
    /// <summary>
    /// Must stay declared above PROFILES_DIR and ONLINE_NEWS_FILE. Static field initializers run in
    /// textual order, so if this moved below them it would still be null when those paths are
    /// built, and the concatenation would silently drop the "/Save/" segment.
    /// </summary>
    private static string PATHNAME = "/Save/";
	private static string PROFILE_FILE_PUBLIC = "profile_pub.sav";
	private static string PROFILE_FILE_PRIVATE = "profile_priv.sav";
	private static string SETTINGS_FILE = "settings.xml";

	/// <summary>
	/// The returned folder ends with a slash, so a profile name can be appended directly, as the
	/// path builders below do with PROFILES_DIR + name + "/".
	/// </summary>
	public static string GetProfilesDir() 
	{
		return PROFILES_DIR;
	}

	/// <summary>
	/// Computed once, when the class is first touched; every profile subfolder and settings.xml sit
	/// directly under it.
	/// </summary>
	private static string PROFILES_DIR = Application.persistentDataPath + PATHNAME;
    private static string ONLINE_NEWS_FILE = Application.persistentDataPath + PATHNAME + "/news.xml";

    //Locally Used Element Names
    //profileinfos
	private static string IDENT = "ident";
	private static string NAME = "name";
	private static string ICON = "icon";

	private static string AGE = "age";
	/// <summary>
	/// Same text as ICON. In user_data it names both the element and its attribute, giving &lt;icon
	/// icon="..."/&gt;, while ICON is used as an attribute on buddy and invitation entries.
	/// </summary>
	private static string PLAYERICON = "icon";
	private static string COUNTRY = "country";
	private static string CITY = "city";
	private static string COLOR = "color";
	private static string HOBBY = "hobby";
	private static string FOOD = "food";
	private static string GENDER = "gender";
	private static string BIRTHDATE = "birthdate";
	private static string CREATION_DATE = "create_date";
	private static string PRIVACY = "privacy";


	//GAMEINFO
	private static string LOCKED = "locked";
	private static string HIGHSCORE = "highscore";
	private static string CAT = "cat";
    private static string DYNAMIC_DA = "dynamicDA";
    private static string HIGHEST_DA = "highestDA";
 
	private static string DAY = "day";
	private static string MONTH = "month";
    private static string HOUR = "hour";
	private static string MINUTES = "minute";
	/// <summary>
	/// Same text as SECOND, but used only as an attribute name, while SECOND is an element name, so
	/// an entry looks like &lt;second score=".." second=".."/&gt; without any clash.
	/// </summary>
	private static string SECONDS = "second";
	private static string YEAR = "year";

	private static string GAME = "game";
	private static string GAME_STAT = "game_stat";
	private static string AVERAGE_SCORE = "average_score";
	private static string FIRST = "first";
	private static string SECOND = "second";
	private static string THIRD = "third";
	/// <summary>
	/// Order sets the slots: index 0 maps to "first", 1 to "second", 2 to "third". It is declared
	/// after those three fields so they are already set when the array is built. Its length of 3
	/// drives the top3 and highscore loops, so those arrays need at least three entries.
	/// </summary>
	private static string[] elementNames123 = {FIRST, SECOND, THIRD};
    //daily score
    private static string SCORE = "score";
	private static string DAILY = "daily";
	private static string STEADILY = "steadily";
	
	private static string LAST_PLAYED_DAY = "lastPlayedDay";
	private static string LAST_PLAYED_MONTH = "lastPlayedMonth";
	private static string LAST_PLAYED_YEAR = "lastPlayedYear";
	
	private static string PROFILE = "profile";
	private static string PLAYER_RANK = "player_rank";
	private static string USER_DATA = "user_data";
	private static string VALUE = "value";
	private static string SET = "set";
	private static string FILENAME = "filename";
	private static string PLAYED = "played";
	private static string ASKED = "asked";
	private static string NEW = "new";
	private static string SUDOKU = "sudoku";
	
	private static string STATISTICS_GAME = "statisticsGame";
	private static string STATISTICS_CAPACITY = "statisticsCapacity";
	private static string ALLTIME = "alltime";
	private static string CURRENT = "current";
	private static string LAST7DAYS = "last7Days";
	private static string LAST4WEEKS = "last4Weeks";

    //buddies
    private static string ENABLED = "enabled";

	//SETTINGS
    private static string USER_ID = "userID";
	private static string SETTINGS = "settings";
	private static string SETTING = "setting";

	private static string GAME_PLAYED = "gamePlayed";
    /// <summary>
    /// Used as both element name and attribute name on the per-game score summary; the loader
    /// rebuilds the same text as GAME + "_highscores".
    /// </summary>
    private static string GAME_HIGHSCORES = "game_highscores";

    //ONLINE
    //use name,icon
    private static string ONLINE = "online";
    private static string SERVER_USERNAME = "serverUsername";
    private static string SERVER_PASSWORD = "serverPassword";
    private static string CHALLENGE_AVAILABLE = "challengeAvailable";
    private static string CHALLENGE_RESULT = "challengeResult";
    private static string CHALLENGE_DATA = "challengeData";
    private static string CHALLENGE_DATA_ENTRY = "challengeDataEntry";

    private static string PLAYER_DATA_LAST = "playerDataLast";
    private static string PLAYER_AWARENESS_LAST = "playerAwarenessLast";
    private static string AWARENESS_QUESTIONS = "awarenessQuestions";
    private static string QUESTION = "question";
    private static string IDX = "idx";
    private static string REPEAT_ALWAYS = "repeatAlways";
    private static string ASK_NEXT_DAY   = "askNextDay";
    private static string ASK_NEXT_MONTH = "askNextMonth";
    private static string ASK_NEXT_YEAR  = "askNextYear";
    private static string CORRECT_ANSWERS = "correctAnswers";
    private static string ADD_INFO = "addInfo";
    private static string LAST_ASKED_IDX = "lastAskedIdx";

    private static string BUDDIES = "buddies";
    private static string INVITATION = "invitation";
    private static string BUDDY = "buddy";
    private static string INVITATION_DATE_DAY = "invitationDateDay";
    private static string INVITATION_DATE_MONTH = "invitationDateMonth";
    private static string INVITATION_DATE_YEAR = "invitationDateYear";

	private static string TROPHIES = "trophies";
	private static string GAME_TROPHY = "game_trophy";

	private static string SECTIONS = "sections";
	private static string SECTION = "section";
	private static string VISITED_DATE_DAY = "visitedDateDay";
	private static string VISITED_DATE_MONTH = "visitedDateMonth";
	private static string VISITED_DATE_YEAR = "visitedDateYear";

    private static string DATE_DAY = "dateDay";
    private static string DATE_MONTH = "dateMonth";
    private static string DATE_YEAR = "dateYear";
    
    private static string TEXT = "Text";

    private static string TITLE = "Title";
    private static string HASH = "Hash";

    /// <summary>
    /// Used only by StoreGeneralSettings, which opens and closes them itself. They are separate
    /// from the current* fields, so CloseStreams does not touch them.
    /// </summary>
    static XmlWriter m_xmlTextWriter = null;
	static FileStream m_FS = null;
    
    
    /// <summary>
    /// State shared by GetXmlTextWriter, GetInputStream and CloseStreams. Only one file can be
    /// tracked at a time: opening a second one before CloseStreams replaces the reference, and the
    /// earlier stream is no longer closed here.
    /// </summary>
    private static FileStream currentFileStream = null;
    private static XmlWriter currentXmlWriter = null;
    private static CryptoStream currentCryptoStream = null ;

    /// <summary>
    /// Closes in dependency order: the XML writer first, so its buffered output is flushed into the
    /// underlying stream, then the crypto stream, then the file. Each field is reset to null, so a
    /// second call does nothing.
    /// </summary>
    private static void CloseStreams()
    {
        if (currentXmlWriter != null)
        {
            currentXmlWriter.Close();
            currentXmlWriter = null;
        }

        if (currentCryptoStream != null)
        {
            // FlushFinalBlock writes the last padded block of a write-mode CryptoStream; a
            // read-mode stream cannot be flushed this way, hence the CanWrite check.
            if (currentCryptoStream.CanWrite)
            {
                currentCryptoStream.FlushFinalBlock();
            }

            currentCryptoStream.Close();
            currentCryptoStream = null;
        }
            
        if (currentFileStream != null)
        {
            // XmlWriter.Create leaves CloseOutput at false by default, so closing the writer above
            // does not close the file, and it has to be closed here.
            currentFileStream.Close();
            currentFileStream = null;
        }
        
    }

    /// <summary>
    /// FileMode.Create truncates an existing file, so the previous contents are gone as soon as
    /// this is called. Both the file and the writer are stored in the shared fields for
    /// CloseStreams.
    /// </summary>
    private static XmlWriter GetXmlTextWriter(string filename)
    {
        currentFileStream = File.Open(filename, FileMode.Create);
        currentXmlWriter = XmlWriter.Create(currentFileStream, GetDefaultWriterSettings());
    
        return currentXmlWriter;
    }

    /// <summary>
    /// OpenOrCreate means a missing path produces a new, empty file instead of a
    /// FileNotFoundException. The stream is tracked in currentFileStream, so the caller releases it
    /// with CloseStreams.
    /// </summary>
    private static System.IO.Stream GetInputStream(string filename)
    {
        System.IO.Stream inputStream = null;
        currentFileStream = new FileStream(filename, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Read);
        inputStream = currentFileStream;
        
        return inputStream;
    }
    
    //this is not very efficient. creates new settings every time it is called
    private static XmlWriterSettings GetDefaultWriterSettings()
    {

        // OmitXmlDeclaration makes WriteStartDocument emit no declaration, so in the saved files
        // the root element is the document's FirstChild, which the readers rely on.
        // ConformanceLevel.Document requires exactly one root element.
        XmlWriterSettings settings = new XmlWriterSettings()
        {
            ConformanceLevel = ConformanceLevel.Document,
            Indent = true,
            IndentChars = " ",
            OmitXmlDeclaration = true
        };

        return settings;
    }

    /// <summary>
    /// helper functions to create a XML element with an attribute
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="elementName"></param>
    /// <param name="attributeName"></param>
    /// <param name="attributeValue"></param>
    private static void WriteElementWithAttribute(XmlWriter writer, string elementName, string attributeName, object attributeValue)
    {
        // Writes <elementName attributeName="value"/>. The value is converted with ToString, so it
        // must not be null; bools become "True"/"False", which the bool readers accept.
        writer.WriteStartElement(elementName);
        writer.WriteAttributeString(attributeName, attributeValue.ToString());
        writer.WriteEndElement();
    }


    private static void StartElement(XmlWriter writer, string elementName)
    {
        writer.WriteStartElement(elementName);
    }

    private static void EndElement(XmlWriter writer)
    {
        writer.WriteEndElement();
    }

    /// <summary>
    /// Leaves the element open for children, so every call must be matched by EndElement. A length
    /// mismatch throws before anything is written.
    /// </summary>
    private static void StartElementWithAttributes(XmlWriter writer, string elementName, string[] attributeNames, object[] attributeValues)
    {
        if (attributeNames.Length != attributeValues.Length)
        {
            throw new ArgumentException("attributeNames\tand attributeValues arrays have different lengths");
        }

        StartElement(writer, elementName);

        for (int i = 0; i < attributeNames.Length; i++)
        {
            writer.WriteAttributeString(attributeNames[i], attributeValues[i].ToString());
        }
    }

    /// <summary>
    /// Unlike StartElementWithAttributes, a length mismatch returns silently and writes nothing.
    /// For example, 8 names with 7 values leave no element at all. On a match, the element is
    /// closed right away, so it has no children.
    /// </summary>
    private static void WriteElementWithAttributes(XmlWriter writer, string elementName, string[] attributeNames, object[] attributeValues)
    {
        if (attributeNames.Length != attributeValues.Length)
        {
            return;
        }

        writer.WriteStartElement(elementName);
        for (int i = 0; i < attributeNames.Length; i++)
        {

            writer.WriteAttributeString(attributeNames[i], attributeValues[i].ToString());
        }
        writer.WriteEndElement();
    }
    
    
    /// <summary>
    /// Writes the user_data block used by both files. With usePrivacyLevel false everything is
    /// written. With true, m_privacy decides: 0 writes all parts, 1 or 2 omit the personal fields
    /// (age, country, city, colour, hobby, food, gender, birthdate, creation date), and 3 or more
    /// keep only name, icon, privacy and iCloud. Each StartElement in this method is paired with an
    /// EndElement, and the last one closes user_data.
    /// </summary>
    private static void WriteSingleProfileSharedData(XmlWriter xmlTextWriter, Profile p, bool usePrivacyLevel)
    {
        if (xmlTextWriter == null)
        {
            Debug.Log("XML Writer is null");
        }
        if (p == null)
        {
            Debug.Log("Profile is null");
        }
        
        //user_data
        StartElement(xmlTextWriter, USER_DATA);

        WriteElementWithAttribute(xmlTextWriter, NAME, VALUE, p.m_name);
        WriteElementWithAttribute(xmlTextWriter, PLAYERICON, PLAYERICON, p.m_playericon);
        // This value is what the two privacy checks below compare against, so it is stored even in
        // the filtered public file.
        WriteElementWithAttribute(xmlTextWriter, PRIVACY, VALUE, p.m_privacy);
        
        // Written as lowercase literals because the loader compares with Equals("true") and not
        // with the bool reader.
        if (p.m_iCloudSynced)
        {
            WriteElementWithAttribute(xmlTextWriter, "iCloud", VALUE, "true");
        }
        else 
        {
            WriteElementWithAttribute(xmlTextWriter, "iCloud", VALUE, "false");
        }
        
        //3. save info only if privacy setting <= 2
        if (!usePrivacyLevel || (p.m_privacy <= 2))
        {
            //3.1 save trophies
            //trophies
            StartElementWithAttributes(xmlTextWriter, TROPHIES, new string[] { NEW }, new object[] { p.m_achievedNewTrophy });

            //game trophies
            {
                // One game_trophy per dictionary entry. The VALUE attribute carries the tier, 1
                // bronze, 2 silver, 3 gold, which LoadProfileFile uses to choose the target
                // dictionary.
                foreach (KeyValuePair<string, DateTime> kvp in p.m_achievedTrophiesBronze)
                {
                    string[] names = { IDENT, VALUE, DATE_DAY, DATE_MONTH, DATE_YEAR };
                    WriteElementWithAttributes(xmlTextWriter, GAME_TROPHY, names,
                                               new object[] { kvp.Key, 1, kvp.Value.Day, kvp.Value.Month, kvp.Value.Year });
                }

                foreach (KeyValuePair<string, DateTime> kvp in p.m_achievedTrophiesSilver)
                {
                    string[] names = { IDENT, VALUE, DATE_DAY, DATE_MONTH, DATE_YEAR };
                    WriteElementWithAttributes(xmlTextWriter, GAME_TROPHY, names,
                                               new object[] { kvp.Key, 2, kvp.Value.Day, kvp.Value.Month, kvp.Value.Year });
                }

                foreach (KeyValuePair<string, DateTime> kvp in p.m_achievedTrophiesGold)
                {
                    string[] names = { IDENT, VALUE, DATE_DAY, DATE_MONTH, DATE_YEAR };
                    WriteElementWithAttributes(xmlTextWriter, GAME_TROPHY, names,
                        new object[] { kvp.Key, 3, kvp.Value.Day, kvp.Value.Month, kvp.Value.Year });
                }
            }

	        //additional info for trophies
	        {
		        // These attribute names are repeated as literals in LoadProfileFile, so a rename
		        // must be made in both places.
		        string[] names = {"socialWonOnlineSessions", "socialWonHotseatGames", "socialReceivedPicMsg", "socialWonDuels", "achievementExercises"};
		        object[] values = {p.m_wonOnlineSessions, p.m_wonHotseatSessions, p.m_receivedPictureMessages, p.m_wonDuels, p.m_exercisesPlayed};
		        WriteElementWithAttributes(xmlTextWriter, "addInfo", names, values);		
	        }
            
	        // Closes trophies, which was opened with the NEW attribute.
	        EndElement(xmlTextWriter);
            
	        //3.2 statistics

            //game statistics
            StartElement(xmlTextWriter, STATISTICS_GAME);

            //game statistics - all time
            StartElement(xmlTextWriter, ALLTIME);
            // Each game id becomes a game_stat element with one value child per array entry. The
            // loader sizes the array by the number of children, so an int[3] returns as an int[3].
            foreach (KeyValuePair<string, int[]> entry in p.m_statGameAlltime)
            {
                StartElementWithAttributes(xmlTextWriter, GAME_STAT, new string[] { IDENT }, new object[] { (string)entry.Key });
                foreach (int val in entry.Value)
                {
                    WriteElementWithAttribute(xmlTextWriter, VALUE, VALUE, val);
                }
                EndElement(xmlTextWriter);
            }
            EndElement(xmlTextWriter);


            //game statistics - last 7days
            StartElement(xmlTextWriter, LAST7DAYS);
           foreach (KeyValuePair<string, int[]> entry in p.m_statGameLast7Days)
            {	
	            StartElementWithAttributes(xmlTextWriter, GAME_STAT, new string[]{IDENT}, new object[]{(string)entry.Key});
		            foreach(int val in entry.Value)
		            {	
			           WriteElementWithAttribute(xmlTextWriter,VALUE, VALUE, val);
		            }
		            EndElement(xmlTextWriter);
            }
            EndElement(xmlTextWriter);

            //game statistics - last 4 weeks
            StartElement(xmlTextWriter, LAST4WEEKS);
            foreach (KeyValuePair<string, int[]> entry in p.m_statGameLast4Weeks)
            {
                StartElementWithAttributes(xmlTextWriter, GAME_STAT, new string[] { IDENT }, new object[] { (string)entry.Key });
                foreach (int val in entry.Value)
                {
                    WriteElementWithAttribute(xmlTextWriter, VALUE, VALUE, val);
                }
            EndElement(xmlTextWriter);
            }
            EndElement(xmlTextWriter);
            
            // Closes statisticsGame, after the alltime, last7Days and last4Weeks blocks.
            EndElement(xmlTextWriter);
		
            //capacity statistics
            StartElement(xmlTextWriter, STATISTICS_CAPACITY);
		
            //capacity statistics - alltime
            StartElement(xmlTextWriter, ALLTIME);
            // Capacity arrays have no per-game key, just a flat list of value elements under
            // alltime and current.
            foreach (int val in p.m_statCapAlltime)
            {
                WriteElementWithAttribute(xmlTextWriter, VALUE, VALUE, val);
            }
            EndElement(xmlTextWriter);
            
            //capacity statistics - current
            StartElement(xmlTextWriter, CURRENT);
            foreach (int val in p.m_statCapCurrent)
            {
                WriteElementWithAttribute(xmlTextWriter, VALUE, VALUE, val);
            }
            EndElement(xmlTextWriter);
            // The first EndElement closes current and the second closes statisticsCapacity.
            EndElement(xmlTextWriter);

            //3.3 player level
            WriteElementWithAttribute(xmlTextWriter, PLAYER_RANK, PLAYER_RANK, p.m_playerrank);
            
            //3.4 Daily game score and score of the other puzzles
            //game_highscores
            foreach (GameInfo gameinfo in p.m_GameInfo)
            {
                string[] names = { GAME_HIGHSCORES, SCORE, DAY, MONTH, YEAR, HOUR, MINUTES, SECONDS };
                // Only top3[0] feeds this summary element, so top3 must have at least one entry
                // for each GameInfo.
                DateTime datum = gameinfo.top3[0].datum;
                // The attribute named game_highscores carries the game id plus a suffix; an id "x"
                // is stored as "x_highscore" and read back into GameHighscore as that text.
                object[] values = { gameinfo.id + "_highscore", gameinfo.top3[0].score, datum.Day, datum.Month, datum.Year, datum.Hour, datum.Minute, datum.Second };
                StartElementWithAttributes(xmlTextWriter, GAME_HIGHSCORES, names, values);

                foreach (ScoreData sd in gameinfo.scoreList)
                {
                    values = new object[] { sd.score, sd.datum.Day, sd.datum.Month, sd.datum.Year, sd.datum.Hour, sd.datum.Minute, sd.datum.Second };
                    WriteElementWithAttributes(xmlTextWriter, HIGHSCORE, names, values);
                }
                EndElement(xmlTextWriter);
            }
            
            //daily
            {
                // Last daily date and the steadily counter sit as attributes on daily itself; the
                // three ranked scores and the daily score list become its children.
                string[] names = { LAST_PLAYED_DAY, LAST_PLAYED_MONTH, LAST_PLAYED_YEAR, STEADILY };
                object[] values = { p.m_lastDailyPlayed.Day, p.m_lastDailyPlayed.Month, p.m_lastDailyPlayed.Year, p.m_dailyPlayedSteadily };
                StartElementWithAttributes(xmlTextWriter, DAILY, names, values);
            
                //daily - first
                names = new string[] { SCORE, DAY, MONTH, YEAR, HOUR, MINUTES, SECONDS };
                // Writes first, second and third from p.highscore[0..2] with a full date and time,
                // so p.highscore needs at least three entries.
                for (int i = 0; i < elementNames123.Length; i++)
                {
                    int score = p.highscore[i].score;
                    DateTime datum = p.highscore[i].datum;
                    values = new object[] { score, datum.Day, datum.Month, datum.Year, datum.Hour, datum.Minute, datum.Second };
                    WriteElementWithAttributes(xmlTextWriter, elementNames123[i], names, values);
                }

                //daily - highscore
                names = new string[]{SCORE, DAY, MONTH, YEAR, HOUR, MINUTES, SECONDS};
                foreach (ScoreData sd in p.m_DailyScoreList)
                {
                    values = new object[] { sd.score, sd.datum.Day, sd.datum.Month, sd.datum.Year, sd.datum.Hour, sd.datum.Minute, sd.datum.Second };
                    WriteElementWithAttributes(xmlTextWriter, HIGHSCORE, names, values);
                }
            }
            // Closes daily.
            EndElement(xmlTextWriter);
        }
        
        //save public data
        if (!usePrivacyLevel || (p.m_privacy == 0))
        {
            // Reached only when privacy is 0 or the level is ignored. The asked flags go out as
            // "True"/"False". The birthdate keeps only day, month and year, while the creation
            // date keeps the time as well.
            WriteElementWithAttribute(xmlTextWriter, AGE, VALUE, p.m_age);
            WriteElementWithAttributes(xmlTextWriter, COUNTRY, new string[] { VALUE, ASKED }, new object[] { p.m_country, p.m_bCountryAsked });
            WriteElementWithAttributes(xmlTextWriter, CITY, new string[] { VALUE, ASKED }, new object[] { p.m_city, p.m_bCityAsked });
            WriteElementWithAttributes(xmlTextWriter, COLOR, new string[] { VALUE, ASKED }, new object[] { p.m_color, p.m_bColorAsked });
            WriteElementWithAttributes(xmlTextWriter, HOBBY, new string[] { VALUE, ASKED }, new object[] { p.m_hobby, p.m_bHobbyAsked });
            WriteElementWithAttributes(xmlTextWriter, FOOD, new string[] { VALUE, ASKED }, new object[] { p.m_food, p.m_bFoodAsked });
            WriteElementWithAttribute(xmlTextWriter, GENDER, VALUE, p.m_gender);
            WriteElementWithAttributes(xmlTextWriter, BIRTHDATE, new string[] { DAY, MONTH, YEAR }, new object[] { p.m_birthdate.Day, p.m_birthdate.Month, p.m_birthdate.Year });
            WriteElementWithAttributes(xmlTextWriter, CREATION_DATE, new string[] { DAY, MONTH, YEAR, HOUR, MINUTES, SECONDS }, new object[] { p.m_creation.Day, p.m_creation.Month, p.m_creation.Year, p.m_creation.Hour, p.m_creation.Minute, p.m_creation.Second });
        }

        // Closes user_data, which was opened at the top of this method.
        EndElement(xmlTextWriter); //for USER_DATA
    }

    /// <summary>
    /// xml file (containing sensitive data)
    /// </summary>
    /// <param name="p"></param>
    private static void WriteSingleProfilePrivXml(Profile p)
    {
		// The profile name is used directly as the folder name, so it has to be valid in a file
		// path.
		string outfile = PROFILES_DIR + p.m_name + "/" + PROFILE_FILE_PRIVATE;
		
		// Writing goes to this temporary file first. The real file is only overwritten after the
		// whole document has been produced; if writing throws, the copy below does not run and the
		// previous private file stays as it was.
		string temp = PROFILES_DIR + p.m_name + "/tmppriv";

		bool bResult = false;
        // Opens the shared streams; CloseStreams further down releases them.
        XmlWriter xmlTextWriter = GetXmlTextWriter(temp);
        xmlTextWriter.WriteStartDocument(true);
        {
	        StartElement(xmlTextWriter, PROFILE);
            
            //write info that was common for privacy and not privacy objects
            {
                // false: the private file keeps every part of user_data, whatever the privacy
                // level.
                WriteSingleProfileSharedData(xmlTextWriter, p, false);
            }

            //additional data to write in private xml
            //9. online values
            {
                // Online credentials and challenge state go only into the private file, as a
                // sibling of user_data under profile.
                StartElement(xmlTextWriter, ONLINE);

                //9.1. server username
                WriteElementWithAttribute(xmlTextWriter, SERVER_USERNAME, VALUE, p.m_serverUsername);
                WriteElementWithAttribute(xmlTextWriter, SERVER_PASSWORD, VALUE, p.m_serverPassword);

                //9.2. challenges
		        if (p.m_onlineChallengeAvailableIdent != null)
						WriteElementWithAttributes(xmlTextWriter, CHALLENGE_AVAILABLE, new string[] { SET, VALUE }, new string[] {"1", p.m_onlineChallengeAvailableIdent});
				else
						WriteElementWithAttribute(xmlTextWriter, CHALLENGE_AVAILABLE, SET, "0");

				// The SET flag encodes whether the identifier is null: "1" stores the identifier
				// in VALUE, and "0" stores none. The loader reads VALUE only when SET is truthy,
				// so a null identifier is not set on load.
				if (p.m_onlineChallengeResultIdent != null)
					WriteElementWithAttributes(xmlTextWriter, CHALLENGE_RESULT, new string[] { SET, VALUE }, new string[] {"1", p.m_onlineChallengeResultIdent});
				else
					WriteElementWithAttribute(xmlTextWriter, CHALLENGE_RESULT, SET, "0");

				WriteElementWithAttribute(xmlTextWriter, PLAYED, VALUE, p.m_onlineChallengesPlayed);

				// Each key/value pair becomes one challengeDataEntry. The loader adds them with
				// Dictionary.Add, so repeated keys in a file would throw there.
				xmlTextWriter.WriteStartElement(CHALLENGE_DATA);
				foreach (KeyValuePair<string, string> kvp in p.m_onlineChallengeData)		
				{
					WriteElementWithAttributes(xmlTextWriter, CHALLENGE_DATA_ENTRY, 
						new string[] { IDENT, VALUE },
						new string[] { kvp.Key, kvp.Value});
				}
				xmlTextWriter.WriteEndElement();

                EndElement(xmlTextWriter); //ONLINE
            }
			

            //10 last times player data  and awareness questions asked
            {
                // Only the date part is stored; the loader rebuilds these with no time of day.
                string[] attrNames = { DATE_DAY, DATE_MONTH, DATE_YEAR };
                object[] attrValues = { p.m_LastPlayerDataAsked.Day, p.m_LastPlayerDataAsked.Month, p.m_LastPlayerDataAsked.Year };
                WriteElementWithAttributes(xmlTextWriter, PLAYER_DATA_LAST, attrNames, attrValues);

                attrNames = new string[] { DATE_DAY, DATE_MONTH, DATE_YEAR };
                attrValues = new object[] { p.m_PAQAsked.Day, p.m_PAQAsked.Month, p.m_PAQAsked.Year };
                WriteElementWithAttributes(xmlTextWriter, PLAYER_AWARENESS_LAST, attrNames, attrValues);
            }

            //11 awareness questions
            {
                // The last asked index and the overall correct count are attributes on the
                // container; each question becomes a child element.
                StartElementWithAttributes(xmlTextWriter, AWARENESS_QUESTIONS,
                    new string[] { LAST_ASKED_IDX, CORRECT_ANSWERS },
                    new object[] { p.m_lastAwarenessQuestionAskedIdx, p.m_awarenessQuestionsCorrectCnt });

                foreach (AwarenessQuestion aq in p.m_awarenessQuestions)
                {
			        string[] names = {IDX, REPEAT_ALWAYS, ASK_NEXT_DAY, ASK_NEXT_MONTH, ASK_NEXT_YEAR, CORRECT_ANSWERS};
			        object[] values = {aq.idx, aq.repeatAlways, aq.askNextTime.Day, aq.askNextTime.Month, aq.askNextTime.Year, aq.correctAnswers};
			        StartElementWithAttributes(xmlTextWriter, QUESTION, names, values);
                    
                    // addInfo is optional: when it is null no child is written, and the loader
                    // then sets the question's addInfo back to null.
                    if (aq.addInfo != null)
                    {
                        WriteElementWithAttribute(xmlTextWriter, ADD_INFO, VALUE, aq.addInfo);
                    }
                    EndElement(xmlTextWriter);
                }

                EndElement(xmlTextWriter);
            }

            //12 Buddies
            {
                // Buddies and invitations share the buddies container and are told apart only by
                // element name, so the order in which they are written does not matter to the
                // loader.
                StartElementWithAttributes(xmlTextWriter, BUDDIES, new string[] { ENABLED }, new object[] { p.m_bBuddyFeatureOn });
                foreach (Buddy buddy in p.m_buddies)
                {
                    string[] names = { NAME, ICON, FILENAME, USER_ID };
                    object[] values = { buddy.name, buddy.icon, buddy.filename, buddy.userId };
                    WriteElementWithAttributes(xmlTextWriter, BUDDY, names, values);
                }

                foreach (BuddyInvitation invitation in p.m_buddyInvitations)
                {
	                string[] names = {NAME, ICON, INVITATION_DATE_DAY, INVITATION_DATE_MONTH, INVITATION_DATE_YEAR, USER_ID};
	                object[] values = {invitation.buddyName, invitation.buddyIcon, invitation.invitationDate.Day, invitation.invitationDate.Month, invitation.invitationDate.Year, invitation.buddyUserId};
	                WriteElementWithAttributes(xmlTextWriter, INVITATION, names, values);
                }
                EndElement(xmlTextWriter);
            }

            //13. tutorial flags
            {
                StartElement(xmlTextWriter, SECTIONS);
                // One section element per dictionary key, holding the last visit date.
                foreach (KeyValuePair<string, DateTime> kvp in p.m_sectionLastEntered)		
                {
                    string[] names = {IDENT, VISITED_DATE_DAY, VISITED_DATE_MONTH, VISITED_DATE_YEAR};
                    object[] values = {kvp.Key, kvp.Value.Day, kvp.Value.Month, kvp.Value.Year};
                    WriteElementWithAttributes(xmlTextWriter, SECTION, names, values);
                }
                EndElement(xmlTextWriter);
            }
            
    
            //14. games
            foreach (GameInfo gameinfo in p.m_GameInfo)
            {
                // The average_score attribute is filled from gameinfo.highscore and read back into
                // the GameInfo constructor's average argument.
                string[] names = { IDENT, CAT, AVERAGE_SCORE, LOCKED, DYNAMIC_DA, HIGHEST_DA, PLAYED };
                object[] values = { gameinfo.id, gameinfo.cat, gameinfo.highscore, gameinfo.locked, gameinfo.dynamicDA, gameinfo.highestDA, gameinfo.played };
                StartElementWithAttributes(xmlTextWriter, GAME, names, values);

                //first
                names = new string[] { SCORE, DAY, MONTH, YEAR, HOUR, MINUTES, SECONDS };
                // Same three-slot layout as daily, taken from gameinfo.top3, so each GameInfo
                // needs at least three top3 entries.
                for (int i = 0; i < elementNames123.Length; i++)
                {
                    int score = gameinfo.top3[i].score;
                    DateTime datum = gameinfo.top3[i].datum;
                    values = new object[] { score, datum.Day, datum.Month, datum.Year, datum.Hour, datum.Minute, datum.Second };
                    WriteElementWithAttributes(xmlTextWriter, elementNames123[i], names, values);
                }

                //highscore
                names = new string[] { SCORE, DAY, MONTH, YEAR, HOUR, MINUTES, SECONDS };
                foreach (ScoreData sd in gameinfo.scoreList)
                {
                    values = new object[] { sd.score, sd.datum.Day, sd.datum.Month, sd.datum.Year, sd.datum.Hour, sd.datum.Minute, sd.datum.Second };
                    WriteElementWithAttributes(xmlTextWriter, HIGHSCORE, names, values);
                }

                EndElement(xmlTextWriter); //game
            }

			//15. sudoku
            WriteElementWithAttribute(xmlTextWriter, SUDOKU, VALUE, p.m_wonSudokoGames);
            
			//16. Game had played?
			StartElement(xmlTextWriter, GAME_PLAYED);
            // Each stored date becomes a value element with only day, month and year.
            foreach (DateTime daily in p.m_GamePlayed)
            {
                string[] names = new string[] { DATE_DAY, DATE_MONTH, DATE_YEAR};
                object[] values = new object[] { daily.Day, daily.Month, daily.Year };
                WriteElementWithAttributes(xmlTextWriter, VALUE, names, values);
            }
  			EndElement(xmlTextWriter);

	        // Closes profile, the single root element.
	        EndElement(xmlTextWriter); //PROFILE
	    }

        bResult = true;

        // Streams must be closed before the copy, because File.Copy reads the file from disk and
        // the writer only guarantees its output is flushed once it is closed.
        CloseStreams();

        //replace profile if successful
        if (bResult)
        {
			// Overwrites the existing private file with the finished temporary one.
			File.Copy(temp, outfile, true);
        }
		
		// Removes the temporary file so the next save starts without one.
		File.Delete(temp);
    
    }

    //7
    private static void WriteSingleProfilePub(Profile p)
    {

		// The public file holds only the privacy-filtered user_data under profile, and uses its
		// own temporary name so it does not mix with the private one.
		string outfile = PROFILES_DIR + p.m_name + "/" + PROFILE_FILE_PUBLIC;
		string temp = PROFILES_DIR + p.m_name + "/tmppub";

		bool bResult = false;

        XmlWriter xmlTextWriter = GetXmlTextWriter(temp);

        xmlTextWriter.WriteStartDocument(true);

        //PROFILE
        {
	        StartElement(xmlTextWriter, PROFILE);
            //write info that was common for privacy and not privacy objects
            {
                WriteSingleProfileSharedData(xmlTextWriter, p, true);
            }
            EndElement(xmlTextWriter); //PROFILE 
        }

        // WriteEndDocument closes any elements still open before the streams are closed.
        xmlTextWriter.WriteEndDocument();
        
        bResult = true;
            
        CloseStreams();
        //replace profile if successful
        if (bResult)
        {
			File.Copy(temp, outfile, true);
        }
		
		File.Delete(temp);
    } //public

    /// <summary>
    /// Skips temporary profiles, makes sure the profile folder exists, then writes the private file
    /// and then the public one. Any exception is only logged and not rethrown, so callers cannot
    /// tell whether the save succeeded.
    /// </summary>
    public static void WriteSingleProfile(Profile p)
    {
        try
        {
            if (p == null)
            {
                Debug.Log("Private profile is null");
            }

            //do not store temporary profiles
            if (p.m_isTemporary)
            {
                return;
            }

			string subfolder = PROFILES_DIR + p.m_name;
			// File.Open with FileMode.Create does not create missing folders, so the subfolder has
			// to exist before either temporary file is opened.
			if (!Directory.Exists(subfolder))
			{
				Directory.CreateDirectory(subfolder);
			}
            
	        WriteSingleProfilePrivXml(p);
	        WriteSingleProfilePub(p);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// returns the attribute value or "" if not existing
    /// </summary>
    /// <param name="node"></param>
    /// <param name="attributeName"></param>
    /// <returns></returns>
    private static string GetElementAttributeValue(XmlNode node, string attributeName)
    {
        // Gives an empty string when the attribute is missing; the typed readers below turn that
        // into 0 or false.
        string ret = string.Empty;
        XmlAttribute att = (XmlAttribute)node.Attributes.GetNamedItem(attributeName);
        if (att != null)
        {
        	ret = att.Value;
        }
        return ret;
    }
	
    /// <summary>
    /// A missing or empty attribute gives 0. Non-numeric text makes Convert.ToInt32 throw a
    /// FormatException, which is not caught here.
    /// </summary>
    private static int GetElementAttributeValueInt(XmlNode node, string attributeName)
    {
        string tmp = GetElementAttributeValue(node, attributeName);
        int ret = 0;
        if (tmp.Length > 0)
        { 
            ret = System.Convert.ToInt32(tmp); 
        }
        return ret;
        
    }


    /// <summary>
    /// Accepts "1", "true" and "True"; anything else, including a missing attribute or "TRUE", is
    /// false. The bool.ToString output "True" written by the save methods falls in the accepted
    /// set.
    /// </summary>
    private static bool GetElementAttributeValueBool(XmlNode node, string attributeName)
    {
        bool ret = false;
        string val = GetElementAttributeValue(node, attributeName);
        if (val == "1" || val == "true" || val == "True")
        {
            ret = true;
        }

        return ret;
    }


    /// <summary>
    /// There is no fallback here: if any of the three attributes is missing, it reads as 0 and the
    /// DateTime constructor throws ArgumentOutOfRangeException, e.g. day 0 with month 5.
    /// </summary>
    private static DateTime GetElementAttributeValueDateTime(XmlNode node, string attributeDayName, string attributeMonthName, string attributeYearName)
    {
        int day = GetElementAttributeValueInt(node, attributeDayName);
        int month = GetElementAttributeValueInt(node, attributeMonthName);
        int year = GetElementAttributeValueInt(node, attributeYearName);

        return new DateTime(year, month, day);
    }


    /// <summary>
    /// Same as the date-only overload, with the time fields added; a missing hour, minute or second
    /// reads as 0, which is valid, while a missing day, month or year throws.
    /// </summary>
    private static DateTime GetElementAttributeValueDateTime(XmlNode node, string attributeDayName, string attributeMonthName, string attributeYearName, string attributeHourName, string attributeMinName, string attributeSecName)
    {
        int day = GetElementAttributeValueInt(node, attributeDayName);
        int month = GetElementAttributeValueInt(node, attributeMonthName);
        int year = GetElementAttributeValueInt(node, attributeYearName);
        int hour = GetElementAttributeValueInt(node, attributeHourName);
        int min = GetElementAttributeValueInt(node, attributeMinName);
        int sec = GetElementAttributeValueInt(node, attributeSecName);

        return new DateTime(year, month, day, hour, min, sec);
    }
	

	/// <summary>
	/// Finds the named child through HelperFunctions.SearchXMLNode and reads one attribute from it.
	/// A null node, a missing child or a missing attribute all give an empty string.
	/// </summary>
	private static string GetChildElementAttributeValue(XmlNode node, string childElementName, string attributeName)
	{
		string ret = string.Empty;
		if (node != null)
		{
			XmlNode nameNode = HelperFunctions.SearchXMLNode(node, childElementName);
			if (nameNode != null)
			{
		        XmlAttribute name = (XmlAttribute)nameNode.Attributes.GetNamedItem(attributeName);
		        if (name != null)
		        {
			        ret = name.Value;
		        }
	        }
        }
        return ret;
    }
    
    /// <summary>
    /// An empty result, whether from a missing child or a missing attribute, gives 0; other
    /// non-numeric text throws a FormatException.
    /// </summary>
    private static int GetChildElementAttributeValueInt(XmlNode node, string childElementName, string attributeName)
    {
	    int ret = 0;
	    string tmp = GetChildElementAttributeValue(node, childElementName, attributeName);
	    if (tmp.Length > 0)
	    { 
	        ret = System.Convert.ToInt32(tmp); 
	    }
        return ret;
    }


    /// <summary>
    /// Same accepted values as GetElementAttributeValueBool, but read from a named child.
    /// </summary>
    private static bool GetChildElementAttributeValueBool(XmlNode node, string childElementName, string attributeName)
    {
        bool ret = false;
        string val = GetChildElementAttributeValue(node, childElementName, attributeName);
        if (val == "1" || val=="true" || val=="True")
        {
            ret = true;
        }
        return ret;
    }


    private static DateTime GetChildElementAttributeValueDateTime(XmlNode node, string childElementName, string attributeDayName, string attributeMonthName, string attributeYearName)
    {
		int day = GetChildElementAttributeValueInt(node, childElementName, attributeDayName);
		int month = GetChildElementAttributeValueInt(node, childElementName, attributeMonthName);
	    int year = GetChildElementAttributeValueInt(node, childElementName, attributeYearName);
	    // Only when day, month and year are all missing or zero does this fall back to the current
	    // time, e.g. a profile with no birthdate element. A partial date such as day 0 with month
	    // 5 still throws in the constructor.
	    if (year == 0 && day == 0 && month == 0)
        {
            return DateTime.Now;
        }
	    return new DateTime(year, month, day);
    }



    private static DateTime GetChildElementAttributeValueDateTime(XmlNode node, string childElementName, string attributeDayName, string attributeMonthName, string attributeYearName, string attributeHourName, string attributeMinName, string attributeSecName)
    {
	    int day = GetChildElementAttributeValueInt(node, childElementName, attributeDayName);
	    int month = GetChildElementAttributeValueInt(node, childElementName, attributeMonthName);
	    int year = GetChildElementAttributeValueInt(node, childElementName, attributeYearName);
	    int hour = GetChildElementAttributeValueInt(node, childElementName, attributeHourName);
	    int min = GetChildElementAttributeValueInt(node, childElementName, attributeMinName);
	    int sec = GetChildElementAttributeValueInt(node, childElementName, attributeSecName);
	    // The same all-zero check; hour, minute and second do not count toward it, so a missing
	    // date with a stored time still returns DateTime.Now.
	    if (year == 0 && day == 0 && month == 0)
        {
            return DateTime.Now;
        }
    	
	    return new DateTime(year, month, day, hour, min, sec);
    }

    /// <summary>
    /// retrieves the text between the opening and closing tag of a given node
    /// </summary>
    /// <param name="node"></param>
    /// <param name="childElementName"></param>
    /// <returns></returns>
    private static string GetChildElementInnerText(XmlNode node, string childElementName)
    {
        // Returns the child's concatenated text, or an empty string when the child is not found.
        string ret = string.Empty;
			XmlNode childNode = HelperFunctions.SearchXMLNode(node, childElementName);
			if (childNode != null)
			{
		        ret = childNode.InnerText;
	        }
        return ret;
    }





	
    /// <summary>
    /// gets the path of the public profile file
    /// </summary>
    /// <param name="profilename">Profilename.</param>
    public static string GetPublicProfileFileName(string profilename)
    {
	    // Builds the same path that WriteSingleProfilePub writes to.
	    return PROFILES_DIR + profilename + "/" + PROFILE_FILE_PUBLIC;
    }

    /// <summary>
    /// gets the fioe stream of an profile file
    /// </summary>
    /// <param name="profilename">Profilename.</param>
    /// <param name="pub">If set to <c>true</c> then public file otherwise private file.</param>
    public static FileStream GetProfileFileStream(string profilename, bool pub)
    {
	    // The returned stream is not tracked in the shared fields, so the caller owns it and must
	    // close it. OpenOrCreate leaves an empty file behind if none existed.
	    string file = PROFILES_DIR + profilename + "/";
	    if (pub)
	    {
		    file += PROFILE_FILE_PUBLIC;
	    }
	    else
	    {
		    file += PROFILE_FILE_PRIVATE;
	    }

	    return new FileStream(file, FileMode.OpenOrCreate, FileAccess.Read);
    }

    //reads a private profile
    //6
	public static Profile LoadProfile(string profilename)
	{
		// Reads the private file, which holds every section; the public file can also be read with
		// LoadProfileFile but yields only user_data fields.
		string file = PROFILES_DIR + profilename + "/" + PROFILE_FILE_PRIVATE;
        Profile p = LoadProfileFile(file);
        return p;
	}
	
    /// <summary>
    /// reads a profile from a given file
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    public static Profile LoadProfileFile(string filename)
    {
        // The input goes through the shared currentFileStream and is released by CloseStreams at
        // the end; if parsing throws before that, the exception reaches the caller.
        System.IO.Stream strInput = GetInputStream(filename);
        Profile p = new Profile();

        // root <profile>
        XmlDocument xmlDoc = new XmlDocument();

        xmlDoc.Load(strInput);
        // The saved files carry no XML declaration, so FirstChild is the profile element; a file
        // that starts with a declaration would make FirstChild the declaration node instead.
        XmlNode root = xmlDoc.FirstChild;
			
        // Everything from here to the online section comes from user_data. The remaining sections
        // are looked up from root, so reading a public file leaves them as the new Profile sets
        // them, apart from the explicit defaults in the else branches.
        XmlNode nodeFirstRow = HelperFunctions.SearchXMLNode(root, USER_DATA);
			
	    //get player name
        p.m_name = GetChildElementAttributeValue(nodeFirstRow, NAME, VALUE);
        Debug.Log("profile player name : "+p.m_name);
        
        string iCloud = GetChildElementAttributeValue(nodeFirstRow, "iCloud", VALUE);;
        // Exact lowercase match with the literal written by WriteSingleProfileSharedData; any
        // other text gives false.
        p.m_iCloudSynced = iCloud.Equals("true");
        
        p.m_privacy = GetChildElementAttributeValueInt(nodeFirstRow, PRIVACY, VALUE);
	    p.m_age = GetChildElementAttributeValueInt(nodeFirstRow, AGE, VALUE);
	    p.m_playericon = GetChildElementAttributeValueInt(nodeFirstRow, PLAYERICON, PLAYERICON);
	    // player_rank is written inside user_data, within the privacy block, so a public file with
	    // privacy 3 reads it as 0.
	    p.m_playerrank = GetChildElementAttributeValueInt(nodeFirstRow, PLAYER_RANK, PLAYER_RANK);
	    p.m_country = GetChildElementAttributeValue(nodeFirstRow, COUNTRY, VALUE);
	    p.m_bCountryAsked = GetChildElementAttributeValueBool(nodeFirstRow, COUNTRY, ASKED);
	    p.m_city = GetChildElementAttributeValue(nodeFirstRow, CITY, VALUE);
	    p.m_bCityAsked = GetChildElementAttributeValueBool(nodeFirstRow, CITY, ASKED);
	    p.m_color = GetChildElementAttributeValue(nodeFirstRow, COLOR, VALUE);
	    p.m_bColorAsked = GetChildElementAttributeValueBool(nodeFirstRow, COLOR, ASKED);
        p.m_hobby = GetChildElementAttributeValue(nodeFirstRow, HOBBY, VALUE);
	    p.m_bHobbyAsked = GetChildElementAttributeValueBool(nodeFirstRow, HOBBY, ASKED);
        p.m_food = GetChildElementAttributeValue(nodeFirstRow, FOOD, VALUE);
	    p.m_bFoodAsked = GetChildElementAttributeValueBool(nodeFirstRow, FOOD, ASKED);
	    p.m_gender = GetChildElementAttributeValue(nodeFirstRow, GENDER, VALUE);
	    // A missing birthdate element reads as all zeros and so becomes DateTime.Now, not the
	    // minimum date.
	    p.m_birthdate = GetChildElementAttributeValueDateTime(nodeFirstRow, BIRTHDATE, DAY, MONTH, YEAR);
        p.m_creation = GetChildElementAttributeValueDateTime(nodeFirstRow, CREATION_DATE, DAY, MONTH, YEAR, HOUR, MINUTES, SECONDS);
	    
	    //trophies
	    XmlNode trophiesNode = HelperFunctions.SearchXMLNode(nodeFirstRow, TROPHIES);
        if (trophiesNode != null)
        {
	        // The NEW attribute on trophies marks that a trophy was earned since last seen; it
	        // defaults to false when absent.
	        p.m_achievedNewTrophy = GetElementAttributeValueBool(trophiesNode, NEW);

	       	List<XmlNode> trophynodes = new List<XmlNode>();
			HelperFunctions.SearchXMLNodes(trophiesNode, GAME_TROPHY, ref trophynodes);
	        foreach (XmlNode tn in trophynodes)
	        {
				string gameid = GetElementAttributeValue(tn, IDENT);
				int ttype = GetElementAttributeValueInt(tn, VALUE);
				DateTime date = GetElementAttributeValueDateTime(tn, DATE_DAY, DATE_MONTH, DATE_YEAR);
				// The tier number selects the dictionary: 1 bronze, 2 silver, 3 gold; any other
				// value is skipped. Dictionary.Add throws if the same game id appears twice within
				// one tier.
				if (ttype == 1)
				{
		        	p.m_achievedTrophiesBronze.Add(gameid, date);
				}
				else if (ttype == 2)
				{
					p.m_achievedTrophiesSilver.Add(gameid, date);
				}
				else if (ttype == 3)
				{
					p.m_achievedTrophiesGold.Add(gameid, date);
				}
	        }
	        
	
	        // These come from the single addInfo child of trophies; each missing attribute reads
	        // as 0.
	        p.m_wonOnlineSessions = GetChildElementAttributeValueInt(trophiesNode, "addInfo", "socialWonOnlineSessions");
	        p.m_wonHotseatSessions = GetChildElementAttributeValueInt(trophiesNode, "addInfo", "socialWonHotseatGames");
	        p.m_receivedPictureMessages = GetChildElementAttributeValueInt(trophiesNode, "addInfo", "socialReceivedPicMsg");
	        p.m_wonDuels = GetChildElementAttributeValueInt(trophiesNode, "addInfo", "socialWonDuels");
	        p.m_exercisesPlayed = GetChildElementAttributeValueInt(trophiesNode, "addInfo", "achievementExercises");
        }

        XmlNode onlineNode = HelperFunctions.SearchXMLNode(root, ONLINE);

        // The online block exists only in the private file; without it, the credentials are set to
        // empty strings.
        if (onlineNode != null)
        {
            p.m_serverUsername = GetChildElementAttributeValue(onlineNode, SERVER_USERNAME, VALUE);
            p.m_serverPassword = GetChildElementAttributeValue(onlineNode, SERVER_PASSWORD, VALUE);
			// The identifier is read only when SET is "1", "true" or "True", which matches the
			// "1"/"0" encoding used on save.
			if (GetChildElementAttributeValueBool(onlineNode, CHALLENGE_AVAILABLE, SET))
			{
            	p.m_onlineChallengeAvailableIdent = GetChildElementAttributeValue(onlineNode, CHALLENGE_AVAILABLE, VALUE);	
			}
			if (GetChildElementAttributeValueBool(onlineNode, CHALLENGE_RESULT, SET))
			{
            	p.m_onlineChallengeResultIdent = GetChildElementAttributeValue(onlineNode, CHALLENGE_RESULT, VALUE);	
			}
            p.m_onlineChallengesPlayed = GetChildElementAttributeValueInt(onlineNode, PLAYED, VALUE);
            
	        XmlNode challengeDataNode = HelperFunctions.SearchXMLNode(onlineNode, CHALLENGE_DATA);
			List<XmlNode> cdnodes = new List<XmlNode>();
			HelperFunctions.SearchXMLNodes(challengeDataNode, CHALLENGE_DATA_ENTRY, ref cdnodes);
	        foreach (XmlNode cn in cdnodes)
	        {
				string key = GetElementAttributeValue(cn, IDENT);
				string  val = GetElementAttributeValue(cn, VALUE);
	            // Dictionary.Add throws on a repeated key, so each challenge data ident must be
	            // unique in the file.
	            p.m_onlineChallengeData.Add(key, val);
	        }
        }
        else
        {
            p.m_serverUsername = string.Empty;
            p.m_serverPassword = string.Empty;
        }

        // Searched from the root element; a missing element leaves the Profile's own value in
        // place.
        XmlNode psRootNode = HelperFunctions.SearchXMLNode(root, PLAYER_DATA_LAST);
        if (psRootNode != null)
        {
            p.m_LastPlayerDataAsked = GetElementAttributeValueDateTime(psRootNode, DATE_DAY, DATE_MONTH, DATE_YEAR);
        }

        psRootNode = HelperFunctions.SearchXMLNode(root, PLAYER_AWARENESS_LAST);
        if (psRootNode != null)
        {
            p.m_PAQAsked = GetElementAttributeValueDateTime(psRootNode, DATE_DAY, DATE_MONTH, DATE_YEAR);
        }

        // nodeFirstRow is reused here for the awareness questions container, not user_data.
        nodeFirstRow = HelperFunctions.SearchXMLNode(root, AWARENESS_QUESTIONS);

        if (nodeFirstRow != null)
        {
            p.m_lastAwarenessQuestionAskedIdx = GetElementAttributeValueInt(nodeFirstRow, LAST_ASKED_IDX);
            p.m_awarenessQuestionsCorrectCnt = GetElementAttributeValueInt(nodeFirstRow, CORRECT_ANSWERS);

			List<XmlNode> qnodes = new List<XmlNode>();
			HelperFunctions.SearchXMLNodes(nodeFirstRow, QUESTION, ref qnodes);
			foreach (XmlNode qn in qnodes)
            {
                int qIdx = GetElementAttributeValueInt(qn, IDX);
                bool rep = GetElementAttributeValueBool(qn, REPEAT_ALWAYS);
                DateTime nextask = GetElementAttributeValueDateTime(qn, ASK_NEXT_DAY, ASK_NEXT_MONTH, ASK_NEXT_YEAR);
                int correct = GetElementAttributeValueInt(qn, CORRECT_ANSWERS);

                string addInfo = null;
                XmlNode addNode = HelperFunctions.SearchXMLNode(qn, ADD_INFO);

                if (addNode != null)
                {
                    addInfo = GetElementAttributeValue(addNode, VALUE);
                }

                AwarenessQuestion aq = new AwarenessQuestion(qIdx, rep, nextask, correct);
                aq.addInfo = addInfo;

                p.m_awarenessQuestions.Add(aq);
            }
        }
        else
        {
            // A file without the container, such as a public file, gets the default question set
            // and not an empty list.
            p.m_awarenessQuestions = AwarenessQuestion.GetDefaultAwarenessQuestions();
        }

        XmlNode buddiesRootXML = HelperFunctions.SearchXMLNode(root, BUDDIES);
        if (buddiesRootXML != null)
        {
            //buddies - enabled or not
            p.m_bBuddyFeatureOn = GetElementAttributeValueBool(buddiesRootXML, ENABLED);

	        //buddies - BuddyInvitations
	        List<XmlNode> buddyinvitationnodes = new List<XmlNode>();
			HelperFunctions.SearchXMLNodes(buddiesRootXML, INVITATION, ref buddyinvitationnodes);
	        foreach (XmlNode bin in buddyinvitationnodes)
	        {
	            string buddyName = GetElementAttributeValue(bin, NAME);
	            int buddyIcon = GetElementAttributeValueInt(bin, ICON);
	            string userId = GetElementAttributeValue(bin, USER_ID);
	            DateTime invitationDate = GetElementAttributeValueDateTime(bin, INVITATION_DATE_DAY, INVITATION_DATE_MONTH, INVITATION_DATE_YEAR);
	            BuddyInvitation bi = new BuddyInvitation(buddyName, buddyIcon, invitationDate, userId);
	            p.m_buddyInvitations.Add(bi);
	        }
	        
	        //buddies - Buddies
	        List<XmlNode> buddynodes = new List<XmlNode>();
			HelperFunctions.SearchXMLNodes(buddiesRootXML, BUDDY, ref buddynodes);
	        foreach (XmlNode bud_node in buddynodes)
	        {
	            string buddyName = GetElementAttributeValue(bud_node, NAME);
	            int buddyIcon = GetElementAttributeValueInt(bud_node, ICON);
	            string userId = GetElementAttributeValue(bud_node, USER_ID);
	            string buddyFilename = GetElementAttributeValue(bud_node, FILENAME);
	            Buddy bd = new Buddy(buddyName, buddyIcon, buddyFilename, userId);
	            p.m_buddies.Add(bd);
	        }
        }

        XmlNode sectionsRootNode = HelperFunctions.SearchXMLNode(root, SECTIONS);
        if (sectionsRootNode != null)
        {
			List<XmlNode> sctnodes = new List<XmlNode>();
			HelperFunctions.SearchXMLNodes(sectionsRootNode, SECTION, ref sctnodes);
			foreach (XmlNode sn in sctnodes)
            {
                string ident = GetElementAttributeValue(sn, IDENT);
                DateTime datum = GetElementAttributeValueDateTime(sn, VISITED_DATE_DAY, VISITED_DATE_MONTH, VISITED_DATE_YEAR);
                // The indexer is used, so a repeated section ident keeps the date read last.
                p.m_sectionLastEntered[ident] = datum;
            }
        }

        List<XmlNode> highscoreNodes = new List<XmlNode>();
        // GAME + "_highscores" equals GAME_HIGHSCORES, the element written per game inside
        // user_data.
        HelperFunctions.SearchXMLNodes(root, GAME + "_highscores", ref highscoreNodes);
        foreach (XmlNode n in highscoreNodes)	
        {
            // This is the id plus "_highscore" as saved, not the bare game id.
            string ident = GetElementAttributeValue(n, GAME + "_highscores");
            int score = GetElementAttributeValueInt(n, SCORE);
            DateTime datum = GetElementAttributeValueDateTime(n, DAY, MONTH, YEAR, HOUR, MINUTES, SECONDS);
            GameHighscore gh = new GameHighscore(ident, score, datum);
            p.m_GameHighscores.Add(gh);
        }

	    List<XmlNode> gameNodes = new List<XmlNode>();
        // Collects the per-game elements; their first/second/third children and highscore entries
        // are read below.
        HelperFunctions.SearchXMLNodes(root, GAME, ref gameNodes);
	    foreach (XmlNode gn in gameNodes)
	    {
            //game id
            string ident = GetElementAttributeValue(gn, IDENT);
            string cat = GetElementAttributeValue(gn, CAT);
	        bool locked = GetElementAttributeValueBool(gn, LOCKED);
		    int average = GetElementAttributeValueInt(gn, AVERAGE_SCORE);
            int dynamicDA = GetElementAttributeValueInt(gn, DYNAMIC_DA);
            int highestDA = GetElementAttributeValueInt(gn, HIGHEST_DA);
            bool played = GetElementAttributeValueBool(gn, PLAYED);

            // The constructor's average argument receives the average_score attribute, which was
            // written from gameinfo.highscore.
            GameInfo gi = new GameInfo(ident, cat, average, locked, dynamicDA, highestDA, played);
            
            //first
            for (int i = 0; i < elementNames123.Length; i++)
            {
                // Relies on the GameInfo constructor giving top3 at least three entries. A missing
                // slot reads as score 0 with the date falling back to DateTime.Now.
                gi.top3[i].score = GetChildElementAttributeValueInt(gn, elementNames123[i], SCORE);
                gi.top3[i].datum = GetChildElementAttributeValueDateTime(gn, elementNames123[i], DAY, MONTH, YEAR, HOUR, MINUTES, SECONDS);
            }
		
            //highscore
            List<XmlNode> gameHighscoreNodes = new List<XmlNode>();
            HelperFunctions.SearchXMLNodes(gn, HIGHSCORE, ref gameHighscoreNodes);
            foreach (XmlNode hn in gameHighscoreNodes)
            {
                DateTime datum = GetElementAttributeValueDateTime(hn, DAY, MONTH, YEAR, HOUR, MINUTES, SECONDS);
                int score = GetElementAttributeValueInt(hn, SCORE);
                ScoreData sd = new ScoreData(datum, score);
                gi.scoreList.Add(sd);
            }

            // Each game is inserted at the front, so the list ends up in reverse file order: games
            // A, B, C in the file give C, B, A. Because the save iterates m_GameInfo in list
            // order, each save and reload reverses the order again.
            p.m_GameInfo.Insert(0, gi);
	    }

		XmlNode sudokuNode = HelperFunctions.SearchXMLNode(root, SUDOKU);
	    if (sudokuNode != null)
	    {
		    //sundry info
		    p.m_wonSudokoGames = GetElementAttributeValueInt(sudokuNode, VALUE);
	    }
	    
	    XmlNode daily = HelperFunctions.SearchXMLNode(root, DAILY);
        if (daily != null)
        {
            // The last daily date has no fallback: if any part is missing, the constructor throws.
            p.m_lastDailyPlayed = GetElementAttributeValueDateTime(daily, LAST_PLAYED_DAY, LAST_PLAYED_MONTH, LAST_PLAYED_YEAR);
            p.m_dailyPlayedSteadily = GetElementAttributeValueInt(daily, STEADILY);
			
			//highscore - first
			for (int i = 0; i < elementNames123.Length; i++)
			{
				// Fills p.highscore[0..2]; a missing slot gives score 0 and DateTime.Now.
				p.highscore[i].score = GetChildElementAttributeValueInt(daily, elementNames123[i], SCORE);
				p.highscore[i].datum = GetChildElementAttributeValueDateTime(daily, elementNames123[i], DAY, MONTH, YEAR, HOUR, MINUTES, SECONDS);
			}


			//highscore
	        highscoreNodes.Clear();
	        highscoreNodes = new List<XmlNode>();
			HelperFunctions.SearchXMLNodes (daily, HIGHSCORE, ref highscoreNodes);
			foreach (XmlNode sn in highscoreNodes)	
			{
				DateTime datum = GetElementAttributeValueDateTime(sn, DAY, MONTH, YEAR, HOUR, MINUTES, SECONDS);
				int score = GetElementAttributeValueInt(sn, SCORE);
                ScoreData sd = new ScoreData(datum, score);
                // Each highscore child of daily adds one ScoreData, in file order.
                p.m_DailyScoreList.Add(sd);
			}
        }
    
        //statistics
        XmlNode statNode = HelperFunctions.SearchXMLNode(root, STATISTICS_GAME);
        // Each of the three periods maps game ids to int arrays. The indexer is used, so a
        // repeated id keeps the array read last.
        if (statNode != null)
        {
            List<XmlNode> gamenodes = new List<XmlNode>();
            List<XmlNode> valuenodes = new List<XmlNode>();
		    
            //all time
            XmlNode childnode = HelperFunctions.SearchXMLNode(statNode, ALLTIME);
            gamenodes = new List<XmlNode>();
            HelperFunctions.SearchXMLNodes(childnode, GAME_STAT, ref gamenodes);
            foreach (XmlNode gn in gamenodes)
            {
                string gameid = GetElementAttributeValue(gn, IDENT);
                valuenodes = new List<XmlNode>();
                HelperFunctions.SearchXMLNodes(gn, VALUE, ref valuenodes);
                // The array length equals the number of value children, so an empty game_stat
                // gives a zero-length array and not null.
                int[] values = new int[valuenodes.Count];
                for (int i = 0; i < valuenodes.Count; ++i)
                {
                    values[i] = GetElementAttributeValueInt(valuenodes[i], VALUE);
                }
                p.m_statGameAlltime[gameid] = values;
            }

            //last 7 days
            childnode = HelperFunctions.SearchXMLNode(statNode, LAST7DAYS);
            gamenodes = new List<XmlNode>();
            HelperFunctions.SearchXMLNodes(childnode, GAME_STAT, ref gamenodes);
            foreach (XmlNode gn in gamenodes)
            {
                string gameid = GetElementAttributeValue(gn, IDENT);
                valuenodes = new List<XmlNode>();
                HelperFunctions.SearchXMLNodes(gn, VALUE, ref valuenodes);
                int[] values = new int[valuenodes.Count];
                for (int i = 0; i < valuenodes.Count; ++i)
                {
                    values[i] = GetElementAttributeValueInt(valuenodes[i], VALUE);
                }
                p.m_statGameLast7Days[gameid] = values;
            }

            //last 4 weeks
            childnode = HelperFunctions.SearchXMLNode(statNode, LAST4WEEKS);
            gamenodes = new List<XmlNode>();
            HelperFunctions.SearchXMLNodes(childnode, GAME_STAT, ref gamenodes);
            foreach (XmlNode gn in gamenodes)
            {
                string gameid = GetElementAttributeValue(gn, IDENT);
                valuenodes = new List<XmlNode>();
                HelperFunctions.SearchXMLNodes(gn, VALUE, ref valuenodes);
                int[] values = new int[valuenodes.Count];
                for (int i = 0; i < valuenodes.Count; ++i)
                {
                    values[i] = GetElementAttributeValueInt(valuenodes[i], VALUE);
                }
                p.m_statGameLast4Weeks[gameid] = values;
            }
        }
			
        // The capacity arrays are replaced as a whole by what the file holds, including
        // zero-length arrays when alltime or current has no values.
        statNode = HelperFunctions.SearchXMLNode(root, STATISTICS_CAPACITY);
        if (statNode != null)
        {
		    List<XmlNode> valuenodes = new List<XmlNode>();
            int [] values;

            //alltime
            XmlNode childnode = HelperFunctions.SearchXMLNode(statNode, ALLTIME);
            HelperFunctions.SearchXMLNodes(childnode, VALUE, ref valuenodes);
			values = new int[valuenodes.Count];
			for (int i = 0; i < valuenodes.Count; ++i)
			{
				values [i] = GetElementAttributeValueInt (valuenodes [i], VALUE);
			}
			p.m_statCapAlltime = values;

            //current
            childnode = HelperFunctions.SearchXMLNode(statNode, CURRENT);
            // The list from the alltime pass is reused, so it is emptied before the current values
            // are gathered.
            valuenodes.Clear();
            HelperFunctions.SearchXMLNodes(childnode, VALUE, ref valuenodes);
			values = new int[valuenodes.Count];
			for (int i = 0; i < valuenodes.Count; ++i)
			{
				values [i] = GetElementAttributeValueInt (valuenodes [i], VALUE);
			}
			p.m_statCapCurrent = values;
        }

        // Each value child adds one date to m_GamePlayed; dates missing a day, month or year make
        // the constructor throw.
        XmlNode gPlayed = HelperFunctions.SearchXMLNode(root, GAME_PLAYED);
        if (gPlayed != null)
        {
            List<XmlNode> value = new List<XmlNode>();
            HelperFunctions.SearchXMLNodes(gPlayed, VALUE, ref value);
            for (int i = 0; i < value.Count; ++i)
            {
                DateTime date = GetElementAttributeValueDateTime(value[i], DATE_DAY, DATE_MONTH, DATE_YEAR);
                p.m_GamePlayed.Add(date);
            }
        }

        // Releases the stream opened by GetInputStream; the document has already been loaded into
        // memory, so nothing more is read.
        CloseStreams();

        return p;
    }

    /// <summary>
    /// Returns a new OnlineNews in every case. When the news file is missing, its fields are left
    /// as the OnlineNews constructor sets them. When the file is there, they are set from Hash,
    /// Title and Text, or to empty strings if reading fails.
    /// </summary>
    public static OnlineNews ReadOnlineNewsFile()
    {
        OnlineNews news = new OnlineNews();

        if (File.Exists(ONLINE_NEWS_FILE))
        {
            string newsHash = string.Empty;
            string newsTitle = string.Empty;
            string newsText = string.Empty;

            try
            {
                // Opened locally and not through the shared fields, so CloseStreams does not
                // affect it.
                FileStream fs = new FileStream(ONLINE_NEWS_FILE, FileMode.Open);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(fs);

                // Hash, Title and Text are looked up as children of the first node in the
                // document.
                XmlNode root = xmlDoc.FirstChild;
                newsHash = GetChildElementInnerText(root, HASH);
                newsTitle = GetChildElementInnerText(root, TITLE);
                newsText = GetChildElementInnerText(root, TEXT);

                fs.Close();
            }
            catch (Exception e)
            {
                // A read or parse error is only logged; the empty strings set above then replace
                // the OnlineNews fields.
                Debug.LogError("Problem reading news file: "+e);
            }

            news.hash = newsHash;
            news.headline = newsTitle;
            news.text = newsText;
        }
        
        return news;

    }

    /// <summary>
    /// Fills the two ref lists from profiles.sav, in parallel: entry i of the names belongs to
    /// entry i of the dates. A missing file creates an empty index and leaves the caller's lists
    /// unchanged.
    /// </summary>
    public static void LoadProfileNames(ref List<string> strProfileNamesList, ref List<DateTime> lastPlayedList)
    {
        // Resolves to the same folder as PROFILES_DIR, built from literals.
        string prFileName = Application.persistentDataPath + "/Save/" + "profiles.sav";

        //1. Check if there is a folder, create it if not
        if (!Directory.Exists(Application.persistentDataPath + "/Save/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Save/");
        }

        //2. check if profile exists; if not create it
        if (File.Exists(prFileName))
        {
            System.IO.Stream strInput = GetInputStream(prFileName);
            XmlDocument xmlDoc = new XmlDocument();
			
            xmlDoc.Load(strInput);
            XmlNode root = xmlDoc.FirstChild;
            // A wrong root name returns before the lists are replaced, so the caller keeps its own
            // lists.
            if (root.Name != "num_profiles")
            {
                Debug.LogError(prFileName + " not valid");
                return;
            }

            // The caller's lists are replaced with new ones, not added to.
            strProfileNamesList = new List<string>();
            lastPlayedList = new List<DateTime>();

            if (root.HasChildNodes)
            {
                foreach (XmlNode node in root.ChildNodes)
			    {
                    if (node.Name == "profile")
                    {
                        // Every profile element must carry all seven attributes: a missing one
                        // makes Value throw a NullReferenceException, and non-numeric text makes
                        // Convert.ToInt32 throw a FormatException.
                        XmlAttribute filenameAttribute = (XmlAttribute)node.Attributes.GetNamedItem("filename");
                        strProfileNamesList.Add(filenameAttribute.Value);
                        filenameAttribute = (XmlAttribute)node.Attributes.GetNamedItem("lastPlayedDay");
                        int lastPlayedDay = System.Convert.ToInt32(filenameAttribute.Value);
                        filenameAttribute = (XmlAttribute)node.Attributes.GetNamedItem("lastPlayedMonth");
                        int lastPlayedMonth = System.Convert.ToInt32(filenameAttribute.Value);
                        filenameAttribute = (XmlAttribute)node.Attributes.GetNamedItem("lastPlayedYear");
                        int lastPlayedYear = System.Convert.ToInt32(filenameAttribute.Value);
                        filenameAttribute = (XmlAttribute)node.Attributes.GetNamedItem("lastPlayedHour");
                        int lastPlayedHour = System.Convert.ToInt32(filenameAttribute.Value);
                        filenameAttribute = (XmlAttribute)node.Attributes.GetNamedItem("lastPlayedMinute");
                        int lastPlayedMinute = System.Convert.ToInt32(filenameAttribute.Value);
                        filenameAttribute = (XmlAttribute)node.Attributes.GetNamedItem("lastPlayedSecond");
                        int lastPlayedSecond = System.Convert.ToInt32(filenameAttribute.Value);

                        // Added at the same index as the name just read, which keeps the two lists
                        // paired.
                        lastPlayedList.Add(new DateTime(lastPlayedYear, lastPlayedMonth, lastPlayedDay, lastPlayedHour, lastPlayedMinute, lastPlayedSecond));
                    }
                    else
                    {
				        // Children other than profile are logged and skipped; they add nothing to
				        // either list.
				        Debug.Log("invalid xml file");
                    }
	            }
                
            }
             strInput.Close();
        }
        else
        {
            // Writes an index with no entries, so the next call finds a valid file.
            WriteProfileXML(new List<string>(), new List<DateTime>());
        }
    } //func

    /// <summary>
    /// Overwrites profiles.sav with one profile element per name. lastPlayedList must be at least
    /// as long as strProfileNamesList, since both are read at the same index, and the Save folder
    /// must already exist because File.Open does not create it.
    /// </summary>
    public static void WriteProfileXML(List<string> strProfileNamesList, List<DateTime> lastPlayedList)
    {
        string prFileName = Application.persistentDataPath + "/Save/" + "profiles.sav";
        // This local variable hides the static field of the same name; the file it writes to is
        // the shared currentFileStream released by CloseStreams.
        XmlWriter m_xmlTextWriter = null;
        m_xmlTextWriter = GetXmlTextWriter(prFileName);
        m_xmlTextWriter.WriteStartDocument(true);
        m_xmlTextWriter.WriteStartElement("num_profiles");

        for (int i = 0; i < strProfileNamesList.Count; i++)
        {
            m_xmlTextWriter.WriteStartElement("profile");
            m_xmlTextWriter.WriteAttributeString("filename", strProfileNamesList[i]);
            // Each date part is stored as a separate attribute, matching the seven attributes
            // LoadProfileNames reads back.
            m_xmlTextWriter.WriteAttributeString("lastPlayedDay", lastPlayedList[i].Day.ToString());
            m_xmlTextWriter.WriteAttributeString("lastPlayedMonth", lastPlayedList[i].Month.ToString());
            m_xmlTextWriter.WriteAttributeString("lastPlayedYear", lastPlayedList[i].Year.ToString());
            m_xmlTextWriter.WriteAttributeString("lastPlayedHour", lastPlayedList[i].Hour.ToString());
            m_xmlTextWriter.WriteAttributeString("lastPlayedMinute", lastPlayedList[i].Minute.ToString());
            m_xmlTextWriter.WriteAttributeString("lastPlayedSecond", lastPlayedList[i].Second.ToString());
            m_xmlTextWriter.WriteEndElement();
        }

        m_xmlTextWriter.WriteEndElement();
        m_xmlTextWriter.WriteEndDocument();

        // Flushes the writer and closes the file; without this, profiles.sav may be left
        // incomplete.
        CloseStreams();
    }

    /// <summary>
    /// Removes the whole profile folder recursively, including both save files; a name with no
    /// folder is ignored.
    /// </summary>
    public static void DeleteProfileFile(string profileName)
    {
        string prFileName = Application.persistentDataPath + "/Save/" + profileName;
        if (System.IO.Directory.Exists(prFileName))
        {
            System.IO.Directory.Delete(prFileName, true);
        }
    }

    /// <summary>
    /// Returns null when settings.xml does not exist, which callers can tell apart from a file with
    /// no entries (an empty dictionary).
    /// </summary>
    public static Dictionary<string, string> LoadGeneralSettings()
    {
        Dictionary<string, string> retVal = new Dictionary<string, string>();
        string prFileName = PROFILES_DIR + SETTINGS_FILE;
        if (!File.Exists(prFileName))
        {
            return null;
        }

        // The File.Exists check above means OpenOrCreate here only opens an existing file.
        System.IO.Stream strInput = new FileStream(prFileName, FileMode.OpenOrCreate, FileAccess.Read);
        XmlDocument xmlDoc = new XmlDocument();
			
        xmlDoc.Load(strInput);
        XmlNode root = xmlDoc.FirstChild;
			
        List<XmlNode> settingnodes = new List<XmlNode>();
        HelperFunctions.SearchXMLNodes(root, SETTING, ref settingnodes);
        foreach (XmlNode n in settingnodes)
        {
			string key = GetElementAttributeValue(n, IDENT);
			string  val = GetElementAttributeValue(n, VALUE);
            // The indexer is used, so a repeated ident keeps the value read last.
            retVal[key] = val;
        }
			
        strInput.Close();
			
        return retVal;
    }

    /// <summary>
    /// Writes one setting element per dictionary entry under a settings root, replacing any
    /// existing file. It uses the m_FS and m_xmlTextWriter fields, not the shared current* streams.
    /// </summary>
    public static void StoreGeneralSettings(Dictionary<string, string> Settings)
    {
        if (!Directory.Exists(PROFILES_DIR))
        {
			Directory.CreateDirectory(PROFILES_DIR);
		}
        
        // FileMode.Create truncates an existing settings file before the new entries are written.
        m_FS = File.Open(PROFILES_DIR + SETTINGS_FILE, FileMode.Create);
        m_xmlTextWriter = XmlWriter.Create(m_FS, GetDefaultWriterSettings());
        m_xmlTextWriter.WriteStartDocument(true);
        StartElement(m_xmlTextWriter, SETTINGS);
        foreach (KeyValuePair<string, string> entry in Settings)
        {
            WriteElementWithAttributes(m_xmlTextWriter, SETTING, new string[] {IDENT, VALUE}, new string[] {entry.Key, entry.Value});
        }
        EndElement(m_xmlTextWriter);
        m_xmlTextWriter.WriteEndDocument();
        // The writer is closed first so its buffered output reaches the file stream before the
        // stream is closed.
        m_xmlTextWriter.Close();
        m_FS.Close();
    }

}
