// Placeholder for Shaders/ShadowSkinMap, the shadow-map shader of skinned models (the real shader is missing): parameters only, built by the Placeholder Effect processor.
float4x4 World;
float4x4 Bones[72];
float4x4 xLightsWorldViewProjection;
