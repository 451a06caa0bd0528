/*
 * One stage built from a CSV row: columns 0 to 2 give the id, background number and boss. Each
 * later non-empty column becomes an enemy name prefixed by the header of that column.
 */
using System.Linq;
using System.Collections.Generic; // Dictionary

public class StageType : IIdInfo {

    public string Id { get; private set; }
    public string StageBgNumber { get; private set; }
    public string Boss { get; private set; }
    public string[] Enemys { get; private set; }

    public StageType(string[] infoSource, string[] infoBase) {
        this.Id = infoSource[0];
        this.StageBgNumber = infoSource[1];
        this.Boss = infoSource[2];
        this.Enemys = GetInfo(infoSource,infoBase).ToArray();
    }

    IEnumerable<string> GetInfo(string[] infoSource, string[] infoBase) {
        // Starts at column 3 to skip the three fixed columns. Empty cells are skipped, so Enemys
        // can be shorter than the row.
        for(int i = 3; i< infoSource.Length; i++) {
            if (infoSource[i]==string.Empty)continue;
            // For example, header "A" and cell "7" give "A_7"; infoBase must be at least as long
            // as infoSource.
            yield return (infoBase[i] + "_" + infoSource[i]);
        }
    }
}
