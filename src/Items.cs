// The pieces the map editor places on a level board (ItemMapProperties.Id; the int value is the editor's item id).
public enum Items
{
}
