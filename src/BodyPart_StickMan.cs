/// <summary>
/// A slot of the stick man's body that an outfit piece is worn on; the value indexes
/// AddOutfitStickMan.body.
/// </summary>
public enum BodyPart_StickMan { Head }
