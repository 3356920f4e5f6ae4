/*
 * Data classes that LitJson fills from JSON by matching public property and field names.
 * ReadDataParam reads lists of Module and Rhythm from a song folder. RootModule, Root and
 * RootMusicDatas wrap those lists for JSON files that nest them under a key. MusicData holds one
 * song's metadata for the selection screen. Its Duration, BPM, Offset and NoteSpeed are strings
 * that ChooseMusicControl.ChangeUI turns into floats.
 */
using UnityEngine;
using System.Collections.Generic;

public class RootModule
{

    public Root root;
}
public class Root
{

    public List<Module> modules;
}



    public class RootMusicDatas
{
    public List<MusicData> musicDatas;
}





public class Module
{
   // 节拍ＩＤ
    public int ModuleId { get; set; }
    //模型类型
   public int ModuleType { get; set; }

    public int Orientation{ get; set; }

   public int ModelResource { get; set; }

    public int Shape { get; set; }

    public int Color { get; set; }
}



/// <summary>
/// Each time ID lists up to twelve module ids that belong to that beat.
/// </summary>
public class Rhythm
{
    //时间ＩＤ
   public int TimeId { get; set; }
    //模型ＩＤ
    public int ModuleId1 { get; set; }
    public int ModuleId2 { get; set; }
    public int ModuleId3 { get; set; }
    public int ModuleId4 { get; set; }
    public int ModuleId5 { get; set; }
    public int ModuleId6 { get; set; }
    public int ModuleId7 { get; set; }
    public int ModuleId8 { get; set; }
    public int ModuleId9 { get; set; }
    public int ModuleId10 { get; set; }
    public int ModuleId11 { get; set; }
    public int ModuleId12 { get; set; }
}



public class BgColor
{
    public int ColorType { get; set; }
    public int Red { get; set; }
    public int Green { get; set; }
    public int Blue { get; set; }
}


public class MusicData
{
    public int SongId { get; set; }    //歌曲ID
    public string DirPath { get; set; }     //文件夹名字
    public string SongFileName { get; set; }   //歌曲相对路径 + 文件名字
    public string BeatmapFileName { get; set; }  // Json文件名字
    public string SongTitle { get; set; }  //歌曲名称
    public string Artist { get; set; } // 歌手
    public string Cover { get; set; }    // 歌曲封面图相对路径 + 文件名字
    public int Edition { get; set; }  //歌曲版本号
    public int Difficulty { get; set; } //歌曲难易程度
    /// <summary>
    /// Kept as text because ChangeUI parses this and the next three fields with Convert.ToSingle,
    /// so each must hold a plain number.
    /// </summary>
    public string Duration { get; set; }  // 歌曲时长，s
    public string BPM { get; set; } // 歌曲BPM
    public string Offset { get; set; }  // 默认音乐播放偏移时间，用于全局调整
    public string NoteSpeed { get; set; } //  默认音符移动速度
    public int IsShow { get; set; } //  是否在mutamap中显示歌曲

}
