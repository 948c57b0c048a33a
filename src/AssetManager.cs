/*
 * Loads SFML textures, sounds, music streams, fonts and song folders from disk into dictionaries
 * keyed by name, held by one shared instance created on first use. Each asset is stored by its
 * Load method and fetched later by the matching Get method. Asking for a name that was never
 * loaded throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SFML.Audio;
using SFML.Graphics;
using SFML.System;

public class AssetManager
{
    private static AssetManager? _instance;
    public static AssetManager Instance
    {
        // The instance is created on the first read, and the private constructor keeps other code
        // from making another.
        get => _instance ?? (_instance = new AssetManager());    
    }

    private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
    private Dictionary<string, Sound> _sounds = new Dictionary<string, Sound>();
    private Dictionary<string, Music> _music = new Dictionary<string, Music>();
    private Dictionary<string, Font> _fonts = new Dictionary<string, Font>();
    private Dictionary<string, Song> _songs = new Dictionary<string, Song>();

    private AssetManager() { }

    public void LoadTexture(string name, string dir)
    {
        // The key is the bare file name and not the combined path, so loading the same name from
        // two folders keeps only the last one.
        _textures[name] = new Texture(Path.Combine(dir, name));
    }

    public void LoadSound(string name, string dir)
    {
        // Each call builds a new SoundBuffer for its Sound, and loading the same name again
        // replaces the stored Sound.
        SoundBuffer buffer = new SoundBuffer(Path.Combine(dir, name));
        _sounds[name] = new Sound(buffer);
    }
    public void LoadMusic(string name, string dir)
    {
        // SFML's Music streams from the file while it plays rather than decoding it all here.
        _music[name] = new Music(Path.Combine(dir, name));
    }

    public void LoadFont(string name, string dir)
    {
        _fonts[name] = new Font(Path.Combine(dir, name));
    }

    public void LoadSongs(string musicDir)
    {
        foreach (string songDir in Directory.GetDirectories(musicDir))
        {
            // Songs are keyed by folder name. Every file in the folder is passed on, with no
            // filter by extension.
            string songName = new DirectoryInfo(songDir).Name;
            _songs[songName] = new Song(songName, Directory.GetFiles(songDir));
        }
    }

    public Texture GetTexture(string name)
    {
        // The key is checked first, so a missing name is reported as an ArgumentException that
        // names the asset instead of a KeyNotFoundException.
        if (!_textures.ContainsKey(name)) 
            throw new ArgumentException($"Asset \"{name}\" does not exist.");
        return _textures[name];
    }

    public Sound GetSound(string name)
    {
        if (!_sounds.ContainsKey(name)) 
            throw new ArgumentException($"Asset \"{name}\" does not exist.");
        return _sounds[name];
    }

    public Music GetMusic(string name)
    {
        if (!_music.ContainsKey(name)) 
            throw new ArgumentException($"Asset \"{name}\" does not exist.");
        return _music[name];
    }

    public Font GetFont(string name)
    {
        if (!_fonts.ContainsKey(name)) 
            throw new ArgumentException($"Asset \"{name}\" does not exist.");
        return _fonts[name];
    }

    public List<Song> GetSongs()
    {
        // Returns a new list on each call, in whatever order the dictionary enumerates. It is
        // empty if LoadSongs has not run.
        return _songs.Select(x => x.Value).ToList();
    }
}
