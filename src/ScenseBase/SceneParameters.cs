using System.Collections.Generic;

namespace ScenseBase
{
    /// <summary>
    /// Application parameters. The program has no texture server, so a wanted texture file is
    /// only listed here and never fetched.
    /// </summary>
    public class SceneParameters
    {
        public bool N_IsDrawWall = false;
        public float N_HouseArea = 0;
        public List<string[]> m_DownFiles = new List<string[]>();

        public void SetDownFilePath(string a, string b, string c, string d)
        {
            m_DownFiles.Add(new string[] { a, b, c, d });
        }
    }
}
