/// <summary>
/// The paid offers of SellManager's panel, in child order: 0 removeADS, 1 openCharacter, 2 dople.
/// </summary>
public enum Buy { removeADS, openCharacter, dople }

/// <summary>
/// The view of an offer: open, success and fail are its children 0, 1 and 2; close hides the panel.
/// </summary>
public enum BuyStyle { open, close, success, fail }
