// Blank placeholder: the shader is not part of this build.
