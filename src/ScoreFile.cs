/*
 * Saves and loads the high-score list as XML in highscores.xml inside the Tetris3D storage
 * container, reading and writing the static GameTetris.HighScores. Both directions share the
 * storageDevice field. Loading reads only when that device is already connected. Saving instead
 * opens the Guide device selector asynchronously when no connected device is present. Its callback
 * then stores the chosen device for later calls before writing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using System.IO;
using System.Xml.Serialization;

namespace Tetris
{
    public class ScoreFile
    {
        /// <summary>
        /// Set by the constructor and replaced whenever a selector result arrives, so a device
        /// picked during one save is reused by later loads and saves.
        /// </summary>
        StorageDevice storageDevice;
        public ScoreFile(StorageDevice storagedevice)
        {
             storageDevice = storagedevice;
        }
        public void LoadHighScores()
        {
            if (storageDevice != null && storageDevice.IsConnected)
            {
                 LoadHighScoresCallback(null);
            }
        }

        /// <summary>
        /// A null result means the current device is used as is; a completed selector result
        /// replaces it first. Nothing is read unless a connected device remains.
        /// </summary>
        private void LoadHighScoresCallback(IAsyncResult result)
        {
            if (result != null)
                if (result.IsCompleted)
                {
                    storageDevice = Guide.EndShowStorageDeviceSelector(result);
                }
            if (storageDevice != null && storageDevice.IsConnected)
            {

                using (StorageContainer container = storageDevice.OpenContainer("Tetris3D"))
                {
                    // Get the path of the save game
                    string filename = Path.Combine(container.Path, "highscores.xml");

                    // Check to see whether the save exists
                    if (File.Exists(filename))
                        // Open the file
                        using (FileStream stream = File.Open(filename, FileMode.Open))
                        {
                            // Read the data from the file
                            XmlSerializer serializer = new XmlSerializer(typeof(List<int>));
                            // The deserialized list replaces the shared one outright; when the
                            // file does not exist the existing list stays as it was.
                            GameTetris.HighScores = (List<int>)serializer.Deserialize(stream);
                        }
                }
            }
        }

        public void SaveHighScores()
        {

            if (storageDevice != null && storageDevice.IsConnected)
            {
                SaveHighScoresCallback(null);
            }
            else
            {
                // Returns at once; the write happens later in SaveHighScoresCallback, and is
                // skipped if the selector yields no connected device.
                Guide.BeginShowStorageDeviceSelector(new AsyncCallback(SaveHighScoresCallback), null);
            }
        }

        private void SaveHighScoresCallback(IAsyncResult result)
        {
            if (result != null)
                if (result.IsCompleted)
                {
                    storageDevice = Guide.EndShowStorageDeviceSelector(result);
                }
            if (storageDevice != null && storageDevice.IsConnected)
            {
                using (StorageContainer container = storageDevice.OpenContainer("Tetris3D"))
                {
                    // Get the path of the save game
                    string filename = Path.Combine(container.Path, "highscores.xml");
                    
                        // File.Create truncates any existing file, so the whole list is rewritten
                        // each time.
                        using (FileStream stream = File.Create(filename))
                        {
                            // Convert the object to XML data and put it in the stream
                            XmlSerializer serializer = new XmlSerializer(typeof(List<int>));
                            serializer.Serialize(stream, GameTetris.HighScores);
                        }

                }
            }
        }
    }
}
