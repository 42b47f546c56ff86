/// <summary>
/// Holds one match's analytics values: the map id read from GameModel at construction, power-up use
/// counts, the win flag and moves left. ToDictionary flattens them into string-keyed event
/// parameters. The dictionary keys differ from the property names, so renaming a property does not
/// change the reported parameter.
/// </summary>
[System.Serializable]
public class InGameAnalyticsProp {
    public InGameAnalyticsProp() {
        this.MapId = GameModel.Instance.mapId;
    }

    public string MapId {
        get;
        set;
    }

    public int CatPawUsed {
        get;
        set;
    }

    public int CatGallopUsed {
        get;
        set;
    }

    public int CatAngelUsed {
        get;
        set;
    }

    public int MoreTurnUsed {
        get;
        set;
    }

    public bool IsWin {
        get;
        set;
    }

    public int MoveLeft {
        get;
        set;
    }

    public System.Collections.Generic.IDictionary<string, object> ToDictionary() {
        return new System.Collections.Generic.Dictionary<string, object> {
            { "match3MapID",        this.MapId },
            { "dogPawUsed",         this.CatPawUsed },
            { "dogGallopUsed",      this.CatGallopUsed },
            { "dogAngelUsed",       this.CatAngelUsed },
            { "moreTurnUsed",       this.MoreTurnUsed },
            { "match3Result",       this.IsWin },
            { "movesLeft",          this.MoveLeft }
        };
    }
}
